/*
 * Presents the open Excel workbook to the sync plugin as cached worksheet and row objects.
 * GetWorksheets wraps each interop sheet once into a shared list, and the other getters filter it,
 * either dropping sheets named with the links prefix or dropping empty sheets. GetAllLinks keeps a
 * separate cache of link values read from the links sheets. ClearCacheTables empties both caches
 * so the next call rereads the workbook.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Model.Tables;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace RenreRio.Plugin.Excel.Adapters
{
    [ExcludeFromCodeCoverage]
    public class ClientTableAdapter : IClientTableAdapter
    {
        /// <summary>
        /// Cached wrappers for every sheet, null until built; GetSelectedRows reads it directly, so
        /// a worksheet getter must have run first.
        /// </summary>
        private List<IWorksheet> _worksheets;
        private List<string> _allLinks;
        private readonly IOperationsConfig _operationsConfig;
        private readonly ILinkHandler _linkHandler;

        private Microsoft.Office.Interop.Excel.Worksheet _activeWorksheet
        {
            get => Globals.ThisAddIn.ActiveWorksheet;
        }

        private Application _application
        {
            get => Globals.ThisAddIn.Application;
        }
        
        private Range _rangeSelection
        {
            get { return Globals.ThisAddIn.Application.Selection; }
        }

        private string LinksSheetPrefix { get => "lplinks"; }

        public List<IBaseObject> ClientObjectsToUpdate { get; }

        public IRowsManager RowsManager { get; set; }

        public string LinkIdPrefix { get => "link"; }

        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get => System.Windows.Threading.Dispatcher.CurrentDispatcher;
        }

        public ClientTableAdapter(IOperationsConfig operationsConfig, ILinkHandler linkHandler)
        {
            _operationsConfig = operationsConfig;
            _linkHandler = linkHandler;
            ClientObjectsToUpdate = new List<IBaseObject>();
        }

        #region methods

        public void DisplayMessage(string message)
        {
            // Ignored when no Excel application is available or the message is null.
            if (_application == null || message == null) return;
            _application.StatusBar = message;
        }

        public IWorksheet GetActiveWorksheet()
        {
            // Matched by name among non-empty sheets only, so an empty active sheet yields null.
            return GetWorksheets().Where(sheet => sheet.Name == _activeWorksheet.Name).FirstOrDefault();
        }

        public IEnumerable<IWorksheet> GetAllWorksheets()
        {
            return GetWorksheets();
        }

        public IEnumerable<IWorksheet> GetWorksheetsWithoutLinks()
        {
            return GetWorksheets(false);
        }

        public IEnumerable<IWorksheet> GetWorksheetsWithLinks()
        {
            return GetWorksheets().Where(sheet => sheet.Name.StartsWith(LinksSheetPrefix)).ToList();
        }

        public IWorksheet GetWorksheetByName(string worksheetName)
        {
            return GetWorksheets(false).Where(w => w.Name == worksheetName).FirstOrDefault();
        }

        public IRow GetRowByLinkId(string linkId)
        {
            // Prefixed ids encode a sheet name and row that the link handler decodes; other ids
            // are asked of each non-links sheet in turn, and the first match wins.
            if (linkId.StartsWith(LinkIdPrefix)) return GetRowByLink(linkId);

            foreach (var worksheet in GetWorksheets(false))
            {
                if (worksheet == null) continue;

                var row = worksheet.GetRowByLinkId(linkId);
                if (row != null) return row;
            }

            return null;
        }

        public void ClearCacheTables()
        {
            // Builds the cache if needed and clears each wrapper's own cache, then drops both
            // lists.
            var sheets = GetWorksheets();
            foreach (var sheet in sheets)
                sheet.ClearCache();

            _worksheets = null;
            _allLinks = null;
        }

        public IEnumerable<string> GetAllLinks()
        {
            if (_allLinks != null) return _allLinks;

            _allLinks = new List<string>();
            // Reads the interop sheets directly rather than the cached wrappers, taking row 2,
            // columns 1 and 2, of each links sheet.
            var sheets = Globals.ThisAddIn.ActiveApplication.Worksheets.OfType<Microsoft.Office.Interop.Excel.Worksheet>().Where(sheet => sheet.Name.StartsWith(LinksSheetPrefix)).ToList();
            foreach (var sheet in sheets)
                for (var column = 1; column <= 2; column++)
                {
                    var cellValue =
                            sheet.Cells[2, column].Value;
                    // Blank values and repeats are skipped, so each link appears once, in
                    // first-seen order.
                    if (cellValue == null || 
                        string.IsNullOrWhiteSpace(cellValue.ToString()) || 
                        _allLinks.Contains(cellValue.ToString())) 
                        continue;

                    _allLinks.Add(cellValue.ToString());
                }

            return _allLinks;
        }

        public IEnumerable<IRow> GetSelectedRows()
        {
            // Single-cell rows are dropped, so selecting A2:A5 yields nothing while A2:B5 yields
            // rows 2 to 5; rows then survive only above the known-id row and up to the last filled
            // row, so with IndexRowKnownId 1 and LastNonEmptyRow 10, rows 2 to 10 pass.
            return _rangeSelection.Areas
                .Cast<Range>()
                .SelectMany(area => area.Rows.Cast<Range>()
                    .Where(r => r.Cells.Count > 1)
                    .Select(row => new { sheet = _worksheets.Find(w => w.Name == row.Worksheet.Name), rowNumber = row.Row }))
                .Where(row => row.sheet != null)
                .Select(a => new TableRow(a.sheet, a.rowNumber, _linkHandler.GenerateLink(a.sheet, a.rowNumber, LinkIdPrefix)))
                .Where(t => t.RowIndex <= t.Worksheet.LastNonEmptyRow 
                        && t.RowIndex > t.Worksheet.TableConfiguration.IndexRowKnownId)
                .ToList();
        }
        #endregion

        #region functions

        private IEnumerable<IWorksheet> GetWorksheets(bool getWorksheetsWithLinks = true)
        {
            // With the cache present, false returns every sheet without the links prefix, empty
            // ones included, while true returns every sheet with content, links sheets included.
            if (_worksheets != null)

                return getWorksheetsWithLinks == false 
                    ? _worksheets.Where(sheet => !sheet.Name.StartsWith(LinksSheetPrefix)).ToList()
                    : _worksheets.Where(w => w.LastNonEmptyRow > 0 && w.LastNonEmptyColumn > 0).ToList();

            // After wrapping, the list is non-null even for a workbook with no sheets, so the
            // recursive call takes the filtering branch.
            _worksheets = new List<IWorksheet>();
            var sheets = Globals.ThisAddIn.ActiveApplication.Worksheets.OfType<Microsoft.Office.Interop.Excel.Worksheet>();
            foreach (var sheet in sheets)
                this._worksheets.Add(new Worksheet(this, sheet, _operationsConfig.CanEditRenreRioObjects));

            return GetWorksheets(getWorksheetsWithLinks);
        }

        private IRow GetRowByLink(string linkId)
        {
            // Returns null when the link cannot be decoded or names a sheet absent from the
            // non-links set.
            var nameRow = _linkHandler.GetWorksheetNameAndRowByLink(linkId, LinkIdPrefix);
            var sheet = nameRow != null ? GetWorksheetByName(nameRow.Item1) : null;
            if (nameRow != null && sheet != null) return new TableRow(sheet, nameRow.Item2, linkId);
            return null;
        }
        #endregion
    }
}
