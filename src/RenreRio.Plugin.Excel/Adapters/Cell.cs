/*
 * Wraps one cell of an Excel interop worksheet, addressed by 1-based row and column numbers, for
 * reading, writing and colouring. Values can come from an optional jagged cache of the whole
 * sheet, while formula and emptiness checks always read the live cell. GetCellsFromFormula parses
 * the cell's formula text with regular expressions into new Cell objects that share this cell's
 * adapter and cache. It first looks for sheet-qualified references and falls back to plain
 * same-sheet references only when none resolve.
 */
namespace RenreRio.Plugin.Excel.Adapters
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using RenreRio.Plugin.Excel.Extensions;
    using RenreRio.Plugin.Sdk.Abstract.Tables;
    using Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Класс родитель для ячейки
    /// </summary>
    public class Cell : ICell
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly Microsoft.Office.Interop.Excel.Worksheet _worksheet;
        /// <summary>
        /// Indexed from zero as [row - 1][column - 1]. When null, every read goes to the live
        /// worksheet.
        /// </summary>
        private readonly object[][] _worksheetCache;
        /// <summary>
        /// Mutable through SetRowIndex and SetColumnIndex, so one instance can be moved to another
        /// position.
        /// </summary>
        private int _rowIndex;
        private int _columnIndex;

        public Cell(Microsoft.Office.Interop.Excel.Worksheet worksheet, IClientTableAdapter clientTableAdapter, object[][] worksheetCache, int rowIndex, int columnIndex)
        {
            _worksheet = worksheet;
            _clientTableAdapter = clientTableAdapter;
            _worksheetCache = worksheetCache;
            _rowIndex = rowIndex;
            _columnIndex = columnIndex;
        }

        public int RowIndex => _rowIndex;

        public int ColumnIndex => _columnIndex;

        /// <summary>
        /// Является ли ячейка формулой
        /// </summary>
        public bool IsFormula => CheckCellFormula();

        /// <summary>
        /// Является ли значение ячейки null или пустой строкой строкой
        /// </summary>
        public bool IsValueNullOrEmpty => CheckCellValue();

        /// <summary>
        /// Worksheet
        /// </summary>
        public IWorksheet Worksheet => _clientTableAdapter.GetWorksheetByName(_worksheet.Name);

        /// <summary>
        /// Получить значение ячейки
        /// </summary>
        /// <returns>Значение ячейки</returns>
        public object GetValue()
        {
            // The cache is zero-based, so cell (3, 2) is read from _worksheetCache[2][1]. A cache
            // smaller than the position throws here.
            if (_worksheetCache != null) return _worksheetCache[_rowIndex - 1][_columnIndex - 1];

            return _worksheet.Cells[_rowIndex, _columnIndex].Value;
        }

        /// <summary>
        /// Записать значение в ячейку
        /// </summary>
        /// <param name="value">Значенте ячейки</param>
        public void SetValue(object value)
        {
            // Writes go straight to Excel and never update _worksheetCache, so a later GetValue
            // may return the cached old value.
            _worksheet.Cells[_rowIndex, _columnIndex].Value = value;
        }

        /// <summary>
        /// Получить ссылки на ячейки из формулы
        /// </summary>
        /// <returns>Ячейки</returns>
        public IEnumerable<ICell> GetCellsFromFormula()
        {
            if (IsValueNullOrEmpty)
                return Enumerable.Empty<ICell>();

            // Если значение НЕ формула
            if (!IsFormula)
                return Enumerable.Empty<ICell>();

            // Паттерн для формула
            var input = _worksheet.Cells[_rowIndex, _columnIndex].Formula.ToString();
            // Matches a sheet name and an address joined by "!". For example, "=Sheet2!$B$3+1"
            // becomes "=Sheet2!B3+1" after stripping, and the match is "Sheet2!B3".
            var pattern = @"(\w*)!(\w*)";

            // Absolute-reference dollars and quotes around sheet names are removed before
            // matching, so "'My Sheet'!$A$1" loses its quotes.
            input = input.Replace(@"$", string.Empty).Replace("'", string.Empty);

            var expressionsList = new List<ICell>();
            // A null sheet tells the helper to treat each match as a sheet-qualified reference.
            expressionsList.AddRange(GetCellsFromFormula(null, input, pattern));

            // если список не содержит существующих ссылок
            if (!expressionsList.Any())
            {
                // Если формула с диапазоном
                pattern = @"(\w*)*(\d)";
                // Formulas containing CONCATENATE yield no references once the qualified search
                // found nothing.
                if (input.Contains("CONCATENATE"))
                    return expressionsList;

                // For "=A1+B2" the fallback pattern matches "A1" and "B2", and both are resolved
                // on this cell's own sheet.
                expressionsList.AddRange(GetCellsFromFormula(_worksheet, input, pattern));
            }

            return expressionsList;
        }

        public void SetColumnIndex(int newIndex)
        {
            _columnIndex = newIndex;
        }

        public void SetRowIndex(int newIndex)
        {
            _rowIndex = newIndex;
        }

        public void SetBackgroundColor(Color color)
        {
            // Excel's Interior.Color expects an OLE colour value, hence the conversion from
            // System.Drawing.Color.
            _worksheet.Cells[_rowIndex, _columnIndex].Interior.Color = ColorTranslator.ToOle(color);
        }

        public override string ToString()
        {
            return string.Format("Sheet name: {0}. Row number: {1}, column number: {2}.", _worksheet.Name, _rowIndex, _columnIndex);
        }

        /// <summary>
        /// Является ли значение ячейки null или пустой строкой строкой
        /// </summary>
        /// <returns>True - ячейка не содержит значения. False - ячейка содежрит значения.</returns>
        private bool CheckCellValue()
        {
            var value = _worksheet.Cells[_rowIndex, _columnIndex].Value;
            if (value == null) return true;
            // Whitespace-only text counts as empty, as does null.
            if (string.IsNullOrWhiteSpace(value.ToString())) return true;
            return false;
        }

        /// <summary>
        /// Получить значения из формулы
        /// </summary>
        /// <param name="sheet">Worksheet на нем будет взят диапазон</param>
        /// <param name="input">Формула</param>
        /// <param name="pattern">Патерн</param>
        /// <returns>Список Cell источников</returns>
        private IEnumerable<Cell> GetCellsFromFormula(Microsoft.Office.Interop.Excel.Worksheet sheet, dynamic input, string pattern)
        {
            var matches = Regex.Matches(input, pattern);
            // Fixed once before the loop, even though sheet is reassigned inside it for each
            // qualified match.
            var isOtherSheet = sheet == null;
            foreach (Match match in matches)
            {
                if (match.Value == null)
                    continue;
                
                Range range;
                if (isOtherSheet)
                {
                    // Split ["Sheet2", "B3"] is expected. Anything other than exactly two parts is
                    // skipped.
                    var split = Regex.Split(match.Value.Replace("&", string.Empty).Replace("$", string.Empty), "!");

                    if (split.Length != 2)
                    {
                        continue;
                    }

                    // The sheet is looked up by exact name among the add-in's worksheets. Unknown
                    // names are skipped.
                    sheet = Globals.ThisAddIn.Worksheets.FirstOrDefault(w => w.Name == split[0]);
                    if (sheet == null)
                    {
                        continue;
                    }

                    // The address part is turned into row and column numbers, which are then
                    // paired with the sheet found above.
                    range = _worksheet.GetRange(split[1]);
                }
                else
                {
                    range = _worksheet.GetRange(match.Value);
                }

                if (range == null)
                {
                    continue;
                }

                // The new cell shares this cell's cache array, even when it is built on another
                // sheet.
                if (sheet != null) yield return new Cell(sheet, _clientTableAdapter, _worksheetCache, range.Row, range.Column);
            }
        }

        /// <summary>
        /// Проверка ячейки на формулу
        /// </summary>
        /// <returns>True - формула</returns>
        private bool CheckCellFormula()
        {
            var value = _worksheet.Cells[_rowIndex, _columnIndex].Formula;
            if (value == null) return false;
            if (string.IsNullOrWhiteSpace(value.ToString())) return false;
            // Excel's Formula holds plain text for constant cells, so only a leading '=' marks a
            // real formula.
            if (value.ToString()[0] == '=') return true;
            return false;
        }
    }
}
