using System;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Интерфейс для создания ссылок и получения по ним листа и строки
    /// </summary>
    public interface ILinkHandler
    {
        /// <summary>
        /// Генерация ссылки
        /// </summary>
        /// <param name="sheet"> Лист на котором находится ссылка</param>
        /// <param name="rowNumber"> номер строки</param>
        /// <returns> Ссылка</returns>
        string GenerateLink(IWorksheet sheet, int rowNumber, string linkIdPrefix);

        /// <summary>
        /// Получение имени листа и номера строки по ссылке
        /// </summary>
        /// <param name="link"> Ссылка</param>
        /// <returns> Имя листа и номер строки</returns>
        Tuple<string, int> GetWorksheetNameAndRowByLink(string link, string linkIdPrefix);
    }
}
