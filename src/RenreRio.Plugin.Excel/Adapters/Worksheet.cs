/*
 * Reads an Excel worksheet through COM interop and exposes it as an IWorksheet. On construction it
 * first builds the table configuration and then snapshots every cell up to the last non-empty row
 * and column into a jagged array. It also builds a map from link values to their row numbers. Row
 * and column bounds are found by a backward wildcard Find and kept until ClearCache resets them.
 * After a reset, GetRowByLinkId rebuilds the snapshot on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Engine.Tables;
using RenreRio.Sync.Model.Tables;
using Microsoft.Office.Interop.Excel;
using Excel = Microsoft.Office.Interop.Excel;

namespace RenreRio.Plugin.Excel.Adapters
{
    public class Worksheet : IWorksheet
    {
        private readonly IClientTableAdapter _clientTableAdapter;

        private readonly Microsoft.Office.Interop.Excel.Worksheet _worksheet;

        /// <summary>
        /// One configurator per worksheet, used only while the constructor builds
        /// TableConfiguration.
        /// </summary>
        private readonly TableConfigurator _tableConfigurator = new TableConfigurator();

        /// <summary>
        /// Maps a cell's string value to the 1-based row where it first appears, for link columns
        /// below row 2.
        /// </summary>
        private IDictionary<string, int> _valuesCache;

        private IEnumerable<int> _columsWithLinks;

        private object[][] _worksheetCache;

        private bool _isCached;

        /// <summary>
        /// Zero means not yet computed. On an empty sheet it stays zero, so each read repeats the
        /// Find.
        /// </summary>
        private int _lastNonEmptyRow;

        private int _lastNonEmptyColumn;

        private string _worksheetName;

        private IDictionary<string, object> _propertiesCache;

        public Worksheet(IClientTableAdapter clientTableAdapter, Microsoft.Office.Interop.Excel.Worksheet worksheet, bool canEditRenreRioObject)
        {
            this._clientTableAdapter = clientTableAdapter;
            this._worksheet = worksheet;

            // Must run before GetCache, because GetColumsWithLinks reads
            // TableConfiguration.IndexRowKnownId.
            TableConfiguration = GetTableConfiguration(canEditRenreRioObject);

            GetCache();
        }

        public string Name
        {
            get { return GetWorksheetName(); }
        }

        public int ColumnsCount
        {
            get { return this._worksheet.Columns.Count; }
        }

        public int RowsCount
        {
            get { return this._worksheet.Rows.Count; }
        }

        public int LastNonEmptyRow
        {
            get { return GetLastNonEmptyRow(); }
        }

        public int LastNonEmptyColumn
        {
            get { return GetLastNonEmptyColumn(); }
        }

        public ITableConfiguration TableConfiguration { get; set; }

        public ICell GetCell(int rowIndex, int columnIndex) {
            if (this._isCached) {
                // The snapshot array is passed on to each cell only after GetCache has finished.
                return new Cell(this._worksheet, this._clientTableAdapter, this._worksheetCache, rowIndex, columnIndex);
            }

            return new Cell(this._worksheet, this._clientTableAdapter, null, rowIndex, columnIndex);
        }

        public IRow GetRowByLinkId(string linkId)
        {
            // A ClearCache call nulls both caches, so the first lookup afterwards pays for a full
            // rescan of the sheet.
            if (this._valuesCache == null || this._worksheetCache == null)
            {
                GetCache();
            }

            int row;

            if (this._valuesCache.TryGetValue(linkId, out row))
            {
                return new TableRow(this, row, linkId);
            }

            return null;
        }

        /// <summary>
        /// Only resets state and does not rebuild it. The bounds are searched again on their next
        /// read.
        /// </summary>
        public void ClearCache()
        {
            this._lastNonEmptyRow = 0;
            this._lastNonEmptyColumn = 0;

            this._worksheetCache = null;
            this._valuesCache = null;

            this._isCached = false;
            this._propertiesCache = null;
        }

        private void GetCache() {
            this._valuesCache = new Dictionary<string, int>();
            // Sized from the cached bounds. On an empty sheet the array has zero length and the
            // loops do nothing.
            this._worksheetCache = new object[LastNonEmptyRow][];

            this._columsWithLinks = GetColumsWithLinks();

            for (var i = 1; i <= LastNonEmptyRow; i++) {
                this._worksheetCache[i - 1] = new object[LastNonEmptyColumn];

                for (var j = 1; j <= LastNonEmptyColumn; j++) {
                    // _isCached is still false here, so each Cell is built without a snapshot and
                    // reads from the sheet itself.
                    var value = GetCell(i, j).GetValue();
                    
                    this._worksheetCache[i - 1][j - 1] = value;

                    if (value != null) {
                        var stringValue = value.ToString();

                        // The first occurrence wins. If "X1" sits in rows 5 and 9 of a link
                        // column, the map keeps 5. Rows 1 and 2 are never indexed.
                        if (!this._valuesCache.ContainsKey(stringValue) && this._columsWithLinks.Contains(j) && i > 2) {
                            this._valuesCache.Add(stringValue, i);
                        }
                    }
                }
            }

            this._isCached = true;
        }

        private IEnumerable<int> GetColumsWithLinks() {
            var allLinks = this._clientTableAdapter.GetAllLinks();

            // With no links known, every used column counts as a link column.
            if (allLinks.Any()) {
                var columnsWithLinks = new List<int>();

                for (var i = 1; i <= LastNonEmptyColumn; i++) {
                    // Reads the header directly from the sheet, in the row the configuration
                    // names, and matches it against the link names.
                    var cell = this._worksheet.Cells[this.TableConfiguration.IndexRowKnownId, i].Value;
                    if (cell != null)
                    {
                        var value = (string)Convert.ToString(cell);
                        if (!string.IsNullOrWhiteSpace(value) && allLinks.Contains(value))
                        {
                            columnsWithLinks.Add(i);
                        }
                    }
                }

                return columnsWithLinks;
            }
            else
            {
                return Enumerable.Range(1, LastNonEmptyColumn);
            }
        }

        private ITableConfiguration GetTableConfiguration(bool canEditRenreRioObject)
        {
            var allLinks = this._clientTableAdapter.GetAllLinks();

            return this._tableConfigurator.GetTableConfiguration(this, canEditRenreRioObject, allLinks);
        }

        private int GetLastNonEmptyRow()
        {
            if (this._lastNonEmptyRow != 0)
            {
                return this._lastNonEmptyRow;
            }

            var range = GetRange(XlSearchOrder.xlByRows);

            // Find returns null on an empty sheet, and the null-conditional turns that into an
            // empty int?.
            var row = range?.Row;

            if (row.HasValue)
            {
                this._lastNonEmptyRow = row.Value;
            }

            return this._lastNonEmptyRow;
        }

        private int GetLastNonEmptyColumn()
        {
            if (this._lastNonEmptyColumn != 0)
            {
                return this._lastNonEmptyColumn;
            }

            var range = GetRange(XlSearchOrder.xlByColumns);

            var column = range?.Column;

            if (column.HasValue)
            {
                this._lastNonEmptyColumn = column.Value;
            }

            return this._lastNonEmptyColumn;
        }

        private Range GetRange(XlSearchOrder xlSearchOrder)
        {
            // Searching "*" backwards from the first cell wraps around to the last filled cell. By
            // rows this gives the last used row, by columns the last used column. Missing.Value
            // leaves the other arguments at Excel's defaults.
            return this._worksheet.Cells.Find(
                "*", System.Reflection.Missing.Value,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value,
                xlSearchOrder, XlSearchDirection.xlPrevious, false,
                System.Reflection.Missing.Value, System.Reflection.Missing.Value);
        }

        private string GetWorksheetName()
        {
            // The name is read from COM once and then served from the field while it is non-blank.
            if (string.IsNullOrWhiteSpace(this._worksheetName))
            {
                this._worksheetName = this._worksheet.Name;
            }

            return this._worksheetName;
        }
    }
}
