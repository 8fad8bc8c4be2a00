/*
 * Describes a worksheet's layout for the table adapter: data starts at column 1 and row 3, and row
 * 2 holds known ids that mark special columns. GetTableConfiguration scans that header row for the
 * id and typeName columns and for columns whose id is among the given link names, then packs the
 * results into a TableConfiguration. The private fields are overwritten on every call.
 */
using System.Linq;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Model.Tables;

namespace RenreRio.Sync.Engine.Tables
{
    public class TableConfigurator
    {  
        private const string Id = "id";
        private const string TypeName = "typeName";
        private const string RenreRioBS = "RenreRioBS";
        
        private int _startIndexColumn = 1;
        private int _startIndexRow = 3;
        private int _knownIdIndexRow = 2;

        private int? _indexColumnCyraliaObjectId;
        private int? _typeNameIndexColumn;
        private bool _canEditRenreRioObject;
        private IEnumerable<int> _columsWithLinks;

        public ITableConfiguration GetTableConfiguration(IWorksheet sheet, bool canEditRenreRioObject, IEnumerable<string> linksNames)
        {
            // Either index stays null when the sheet has no header with that exact id.
            _indexColumnCyraliaObjectId = GetIndexColumnByKnownId(sheet, Id);
            _typeNameIndexColumn = GetIndexColumnByKnownId(sheet, TypeName);
            _canEditRenreRioObject = canEditRenreRioObject;
            _columsWithLinks = GetColumsWithLinks(sheet, linksNames);
            
            return new TableConfiguration
            {
                StartIndexColumn = _startIndexColumn,
                StartIndexRow = _startIndexRow,
                IndexColumnRenreRioObjectId = _indexColumnCyraliaObjectId,
                TypeNameIndexColumn = _typeNameIndexColumn,
                CanEditRenreRioObject = _canEditRenreRioObject,
                IndexRowKnownId = _knownIdIndexRow,
                ColumnNumbersWithLinks = _columsWithLinks
            };
        }

        public int? GetRenreRioBSColumnIndex(IWorksheet sheet)
        {
            return GetIndexColumnByKnownId(sheet, RenreRioBS);
        }

        /// <summary>
        /// Scans header row 2 from column 1 to the last non-empty column. It returns the first
        /// exact, case-sensitive match, or null when no header matches.
        /// </summary>
        public int? GetIndexColumnByKnownId(IWorksheet sheet, string knownId)
        {
            var lastColumnIndex = sheet.LastNonEmptyColumn;
            for (int cN = 1; cN <= lastColumnIndex; cN++)
            {
                var cell = sheet.GetCell(_knownIdIndexRow, cN);
                if (cell.IsValueNullOrEmpty)
                    continue;
                var id = cell.GetValue().ToString();
                if (id == knownId)
                    return cN;
            }
            return null;
        }

        /// <summary>
        /// Returns an empty list for null or empty link names. Otherwise it returns every column
        /// whose header id is one of the names, in column order.
        /// </summary>
        private IEnumerable<int> GetColumsWithLinks(IWorksheet sheet, IEnumerable<string> linksNames)
        {
            var colums = new List<int>();
            if (linksNames == null || !linksNames.Any())
                return colums;
            var lastColumn = sheet.LastNonEmptyColumn;
            for (var i = 1; i <= lastColumn; i++)
            {
                var id = sheet.GetCell(_knownIdIndexRow, i).GetValue()?.ToString();
                if(!string.IsNullOrWhiteSpace(id))
                    if (linksNames.Contains(id))
                        colums.Add(i);
            }
            return colums;
        }
    }
}
