using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Интерфейс для сборщиков ID-шников объектов
    /// </summary>
    public interface ILinksCollector
    {
        /// <summary>
        /// Добавление ID-шника объекта в список (если dependetLink не равен null,то связка ID-шников добавится в словарь) 
        /// </summary>
        /// <param name="parentLink"> ID шник родителя </param>
        /// <param name="dependetLink"> ID шник зависимого объекта </param>
        void AddLink(string parentLink, string dependetLink = null);

        /// <summary>
        /// Получение словаря ID-шников объектов
        /// </summary>
        /// <returns> Словарь ID-шников объектов </returns>
        IDictionary<string, IEnumerable<string>> GetLinks();
    }
}
