namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Интерфейс для листа (вкладки в Excel)
    /// </summary>
    public interface IWorksheet
    {
        /// <summary>
        /// Имя листа
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Кол-во столбцов в листе
        /// </summary>
        int ColumnsCount { get; }

        /// <summary>
        /// Кол-во строк в листе
        /// </summary>
        int RowsCount { get; }

        /// <summary>
        /// последняя строка с контентом
        /// </summary>
        int LastNonEmptyRow { get; }

        /// <summary>
        /// последний столбец с контентом
        /// </summary>
        int LastNonEmptyColumn { get; }

        /// <summary>
        /// Получение объекта ячейки
        /// </summary>
        /// <param name="rowIndex"> Индекс строки, на которой находится ячейка </param>
        /// <param name="columnIndex"> Индекс столбца ячейки </param>
        /// <returns> Возвращает объект ячейки </returns>
        ICell GetCell(int rowIndex, int columnIndex);

        /// <summary>
        /// Finds the row with this link id in this sheet only; IClientTableAdapter.GetRowByLinkId
        /// does the same lookup at adapter level. ClearCache exists, so lookups may be served from
        /// a cache.
        /// </summary>
        IRow GetRowByLinkId(string id);
        
        /// <summary>
        /// Очистка кэша
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Конфигурация листа
        /// </summary>
        ITableConfiguration TableConfiguration { get; }
    }
}
