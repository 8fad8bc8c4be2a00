namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Интерфейс для строки листа
    /// </summary>
    public interface IRow
    {
        /// <summary>
        /// Индекс строки
        /// </summary>
        int RowIndex { get; }
        /// <summary>
        /// The worksheet this row belongs to; RowIndex is relative to this sheet. LinkId is
        /// read-only, while CanCreate and CanEdit can be set.
        /// </summary>
        IWorksheet Worksheet { get; }

        /// <summary>
        /// ID-шник объекта, к которому строка относится
        /// </summary>
        string LinkId { get; }

        /// <summary>
        /// Отметить может ли строка создаваться
        /// </summary>
        bool CanCreate { get; set; }

        /// <summary>
        /// Отметить может ли строка редактироваться
        /// </summary>
        /// <param name="value"> Значение, показывающее может ли строка редактироваться</param>
        bool CanEdit { get; set; }
    }
}
