using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Конфигурация таблицы
    /// </summary>
    public interface ITableConfiguration
    {
        /// <summary>
        /// Начальный индекс колонки, с которой находится информация
        /// </summary>
        int StartIndexColumn { get; }

        /// <summary>
        /// Начальный индекс строки, на которой заголовки
        /// </summary>
        int StartIndexRow { get; }

        /// <summary>
        /// Индекс колонки, в которой находятся ID-шники IsIntegratedWithBim-объектов
        /// </summary>
        int? IndexColumnRenreRioObjectId { get; }

        /// <summary>
        /// Индекс колонки, в которой находятся имена шаблонов
        /// </summary>
        int? TypeNameIndexColumn { get; }

        /// <summary>
        /// Отметить может ли в таблице редактироваться RenreRio-объект.
        /// </summary>
        /// <param name="value"> Значение, показывающее может ли в таблице редактироваться RenreRio-объект</param>
        bool CanEditRenreRioObject { get; set; }

        /// <summary>
        /// Index of the row holding attribute known ids. Unlike IndexColumnRenreRioObjectId and
        /// TypeNameIndexColumn it is not nullable, so every sheet configuration must give it a
        /// value.
        /// </summary>
        int IndexRowKnownId { get; }

        /// <summary>
        /// Номера колонок, в которых находятся связи
        /// </summary>
        IEnumerable<int> ColumnNumbersWithLinks { get; }
    }
}
