using System.Collections.Generic;
using System.Drawing;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Интерфейс ячейки
    /// </summary>
    public interface ICell
    {
        /// <summary>
        /// Лист, к которому относится ячейка
        /// </summary>
        IWorksheet Worksheet { get; }
        
        /// <summary>
        /// Индекс строки ячейки в листе
        /// </summary>
        int RowIndex { get; }

        /// <summary>
        /// Индекс колонки ячейки
        /// </summary>
        int ColumnIndex { get; }


        /// <summary>
        /// True when the cell holds a formula; GetCellsFromFormula returns the cells taken from it.
        /// </summary>
        bool IsFormula { get; }

        /// <summary>
        /// Значение ячейки, пустое ли (NULL) или заполнено ('0').
        /// </summary>
        bool IsValueNullOrEmpty { get; }

        /// <summary>
        /// Получить значение ячейки
        /// </summary>
        /// <returns></returns>
        object GetValue();

        /// <summary>
        /// Установить значение в ячейку
        /// </summary>
        /// <param name="value"> Значение </param>
        void SetValue(object value);

        /// <summary>
        /// RowIndex and ColumnIndex are read-only, so these setters are the way to change them.
        /// </summary>
        void SetColumnIndex(int newIndex);

        void SetRowIndex(int newIndex);

        IEnumerable<ICell> GetCellsFromFormula();

        /// <summary>
        /// Takes a System.Drawing Color, the same type that IBimState uses.
        /// </summary>
        void SetBackgroundColor(Color color);
    }
}
