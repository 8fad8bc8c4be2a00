/*
 * Builds a RowsManager from parent-child links read out of the client workbook. It tries the
 * sources in a fixed order and keeps the first one that yields any link. The sources are
 * two-column link sheets, header formulas that point at a column on another sheet, and a dotted
 * numbering column on the active sheet. When the active sheet has no numbering column, every row
 * becomes a standalone link instead. All readers feed the same injected ILinksCollector and return
 * its entire contents.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Sync.Engine.Tables
{
    public class RowsManagerBuilder : IRowsManagerBuilder
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly ILinkHandler _linkHandler;
        private readonly ILinksCollector _linksCollector;
        /// <summary>
        /// Separates levels in the numbering column, as in "1.2.3".
        /// </summary>
        private readonly char _renreRioBSseparator = '.';

        public RowsManagerBuilder(IClientTableAdapter clientTableAdapter, ILinkHandler linkHandler, ILinksCollector linksCollector)
        {
            _clientTableAdapter = clientTableAdapter;
            _linkHandler = linkHandler;
            _linksCollector = linksCollector;
        }

        public IRowsManager Build()
        {
            var links = GetRenreRioLinks();
            // Building fails when no source produced a link, which includes an active sheet with
            // no data rows.
            if (links == null || !links.Any())
                throw new Exception("Rows manager building error!");
            return new RowsManager(_clientTableAdapter, links);
        }

        private IDictionary<string, IEnumerable<string>> GetRenreRioLinks()
        {
            var sheetsWithLinks = _clientTableAdapter.GetWorksheetsWithLinks();
            if (sheetsWithLinks.Any())
            {
                // On each link sheet, column 1 holds the parent link and column 2 holds the child
                // link.
                var res = GetRenreRioLinksFromSheetsWithLinks(1, 2, sheetsWithLinks);
                if (res != null && res.Any())
                    return res;
            }

            var sheetsWithoutLinks = _clientTableAdapter.GetWorksheetsWithoutLinks();
            if (sheetsWithoutLinks.Any())
            {
                // Row 2 is the header row holding known ids, the same row TableConfigurator reads.
                var res = GetRenreRioLinksWithHeaderLinks(2, sheetsWithoutLinks);
                if (res != null && res.Any())
                    return res;
            }

            var tbConf = new TableConfigurator();
            var activeSheet = _clientTableAdapter.GetActiveWorksheet();
            var renreRioBSColumnIndex = tbConf.GetRenreRioBSColumnIndex(activeSheet);
            // Without a numbering column, every row of the active sheet becomes a root link with
            // no children.
            if (!renreRioBSColumnIndex.HasValue)
            {
                var res = GetRenreRioLinksFromActiveSheet(activeSheet);
                if (res != null && res.Any())
                    return res;
            }
            else
            {
                var res = GetRenreRioLinksFromBS(activeSheet, renreRioBSColumnIndex);
                if (res != null && res.Any())
                    return res;
            }
            return null;
        }

        /// <summary>
        /// Walks each sheet from its configured start row to its last non-empty row and records the
        /// key as the parent of the value. Rows where either cell is empty are skipped.
        /// </summary>
        private IDictionary<string, IEnumerable<string>> GetRenreRioLinksFromSheetsWithLinks(int keyIndex, int valueIndex, IEnumerable<IWorksheet> sheets)
        {
            foreach (var sheet in sheets)
            {
                var startRow = sheet.TableConfiguration.StartIndexRow;
                var lastRow = sheet.LastNonEmptyRow;
                for (var rowIndex = startRow; rowIndex <= lastRow; rowIndex++)
                {
                    var key = sheet.GetCell(rowIndex, keyIndex);
                    var val = sheet.GetCell(rowIndex, valueIndex);
                    if (!key.IsValueNullOrEmpty && !val.IsValueNullOrEmpty)
                        _linksCollector.AddLink(key.GetValue().ToString(), val.GetValue().ToString());
                }
            }
            return _linksCollector.GetLinks();
        }

        /// <summary>
        /// For each header cell whose text starts with the link prefix, the first cell referenced
        /// by its formula names a column on another sheet. Each row's value in this column is
        /// looked up in that column, and the matching row there becomes the parent of this row.
        /// </summary>
        private IDictionary<string, IEnumerable<string>> GetRenreRioLinksWithHeaderLinks(int rowWithKnowIdIndex,
            IEnumerable<IWorksheet> sheets)
        {
            foreach (var sheet in sheets)
            {
                var startColumn = sheet.TableConfiguration.StartIndexColumn;
                var lastColumn = sheet.LastNonEmptyColumn;
                for (var columnNumber = startColumn; columnNumber <= lastColumn; columnNumber++)
                {
                    var knownId = sheet.GetCell(rowWithKnowIdIndex, columnNumber).GetValue()?.ToString();
                    // Empty headers and headers without the prefix are not link columns.
                    if (knownId == null || !knownId.StartsWith(_clientTableAdapter.LinkIdPrefix))
                        continue;
                    var linkedCells = sheet.GetCell(rowWithKnowIdIndex, columnNumber).GetCellsFromFormula();
                    // A prefixed header with no formula reference has no target column to resolve
                    // against.
                    if (!linkedCells.Any())
                        continue;

                    var linkedColumn = linkedCells.First();
                    var linkedSheet = linkedColumn.Worksheet;
                    var indexesOfLinkedSheet = GetLinksFromSheet(linkedSheet, linkedColumn.ColumnIndex);
                    var startRow = sheet.TableConfiguration.StartIndexRow;
                    var lastRow = sheet.LastNonEmptyRow;
                    for (var rowIndex = startRow; rowIndex <= lastRow; rowIndex++)
                    {
                        // Null values are skipped. Values that do not occur in the linked column
                        // are ignored by the lookup below.
                        var link = sheet.GetCell(rowIndex, columnNumber).GetValue()?.ToString();
                        if (link == null)
                            continue;
                        if (indexesOfLinkedSheet.TryGetValue(link, out var linkedRowIndex))
                        {
                            var parentLink = _linkHandler.GenerateLink(linkedSheet, linkedRowIndex,
                                _clientTableAdapter.LinkIdPrefix);
                            var childLink = _linkHandler.GenerateLink(sheet, rowIndex, _clientTableAdapter.LinkIdPrefix);
                            _linksCollector.AddLink(parentLink, childLink);
                        }
                    }
                }
            }
            return _linksCollector.GetLinks();
        }

        private IDictionary<string, IEnumerable<string>> GetRenreRioLinksFromActiveSheet(IWorksheet sheet)
        {
            var startRow = sheet.TableConfiguration.StartIndexRow;
            var lastRow = sheet.LastNonEmptyRow;
            for (var rowIndex = startRow; rowIndex <= lastRow; rowIndex++)
            {
                var link = _linkHandler.GenerateLink(sheet, rowIndex, _clientTableAdapter.LinkIdPrefix);
                _linksCollector.AddLink(link);
            }
            return _linksCollector.GetLinks();
        }

        /// <summary>
        /// Turns numbering such as 1, 1.1 and 1.2 into links. Each entry's parent is the entry with
        /// its last level removed, and top-level entries become roots.
        /// </summary>
        private IDictionary<string, IEnumerable<string>> GetRenreRioLinksFromBS(IWorksheet sheet, int? renreRioBSColumnIndex)
        {
            if (!renreRioBSColumnIndex.HasValue)
                return new Dictionary<string, IEnumerable<string>>();
            var renreRioBS = GetRenreRioBS(renreRioBSColumnIndex.Value, sheet);
            var queue = GetMultilevelNumberedList(renreRioBS);
            foreach (var q in queue)
            {
                // For "1.2.3" the parts are [1,2,3], links is 2, the parent key is "1.2" and the
                // child key is "1.2.3". For "1", links is 1 and parents is empty, so only the root
                // is added.
                var links = q.Value.Length == 1 ? 1 : q.Value.Length - 1;
                var parents = q.Value.Take(q.Value.Length - 1).ToArray();

                // Both keys must exist in the numbering column. For example, "1.2.3" without a
                // "1.2" row throws from GenerateLink.
                var parentsLinks = GenerateLink(sheet, renreRioBS, string.Join(_renreRioBSseparator.ToString(), q.Value.Take(links).ToArray()));
                var linksLinks = GenerateLink(sheet, renreRioBS, string.Join(_renreRioBSseparator.ToString(), q.Value.ToArray()));
                if (parents.Length != 0)
                    _linksCollector.AddLink(parentsLinks, linksLinks);
                else
                    _linksCollector.AddLink(parentsLinks);
            }
            return _linksCollector.GetLinks();
        }

        /// <summary>
        /// Maps a numbering value to its row index and asks the link handler for that row's link.
        /// It throws when the value has no row.
        /// </summary>
        private string GenerateLink(IWorksheet sheet, IDictionary<string, int> links, string link)
        {
            if (links.TryGetValue(link, out int linkIndex))
            {
                return _linkHandler.GenerateLink(sheet, linkIndex,
                    _clientTableAdapter.LinkIdPrefix);
            }
            throw new Exception("Link generation error! Link not found: " + link);
        }

        /// <summary>
        /// Keeps the first row for each distinct value, so a repeated value resolves to its
        /// earliest row.
        /// </summary>
        private IDictionary<string, int> GetLinksFromSheet(IWorksheet sheet, int columnNumber)
        {
            var indexes = new Dictionary<string, int>();
            var startRow = sheet.TableConfiguration.StartIndexRow;
            var lastRow = sheet.LastNonEmptyRow;
            for (var rowIndex = startRow; rowIndex <= lastRow; rowIndex++)
            {
                var link = sheet.GetCell(rowIndex, columnNumber).GetValue()?.ToString();
                if (link != null && !indexes.ContainsKey(link))
                    indexes.Add(link, rowIndex);
            }
            return indexes;
        }

        /// <summary>
        /// Keyed by row index, with each numbering value split into its levels.
        /// </summary>
        private IDictionary<int, string[]> GetMultilevelNumberedList(IDictionary<string, int> renreRioBS)
        {
            var linksQueue = new Dictionary<int, string[]>();
            foreach (var bs in renreRioBS)
                linksQueue.Add(bs.Value, bs.Key.Split(_renreRioBSseparator));
            return linksQueue;
        }

        /// <summary>
        /// Collects the row of each non-blank numbering value. Any repeated value aborts the build
        /// with one line per duplicated value, listing the second occurrence, then the first, then
        /// any later ones. For example, "1.2" in rows 4, 7 and 9 lists "7,4,9".
        /// </summary>
        private IDictionary<string, int> GetRenreRioBS(int renreRioBSColumnIndex, IWorksheet sheet)
        {
            var levelsIndexes = new Dictionary<string, int>();
            var duplicateBSLevels = new Dictionary<string, List<int>>();
            var startRow = sheet.TableConfiguration.StartIndexRow;
            var lastRow = sheet.LastNonEmptyRow;
            for (int rowIndex = startRow; rowIndex <= lastRow; rowIndex++)
            {
                var bs = sheet.GetCell(rowIndex, renreRioBSColumnIndex)?.GetValue()?.ToString();
                if (string.IsNullOrWhiteSpace(bs))
                    continue;
                if (!levelsIndexes.ContainsKey(bs))
                {
                    levelsIndexes.Add(bs, rowIndex);
                }
                else
                {
                    if (duplicateBSLevels.TryGetValue(bs, out List<int> value))
                        value.Add(rowIndex);
                    else
                        duplicateBSLevels.Add(bs, new List<int> { rowIndex, levelsIndexes[bs] });
                }
            }
            if (duplicateBSLevels.Any())
            {
                var sb = new StringBuilder();
                foreach (var duplicateBSLevel in duplicateBSLevels)
                    sb.AppendLine(
                        $"You have duplicates of links \"{duplicateBSLevel.Key}\" in rows: {string.Join(",", duplicateBSLevel.Value)}");

                throw new Exception(sb.ToString());
            }
            return levelsIndexes;
        }
    }
}
