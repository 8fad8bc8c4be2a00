/*
 * Builds and parses row links of the form prefix_sheet_row; with prefix L, sheet Costs_A and row 7
 * the link is L_Costs_A_7.
 */
using System;
using System.Linq;
using System.Text;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Sync.Engine.Tables
{
    public class LinkHandler : ILinkHandler
    {
        readonly char _separator = '_';

        public string GenerateLink(IWorksheet sheet, int rowNumber, string linkIdPrefix)
        {
            var link = new StringBuilder(linkIdPrefix)
                .Append(_separator)
                .Append(sheet.Name)
                .Append(_separator)
                .Append(rowNumber);

            return link.ToString();
        }

        public Tuple<string, int> GetWorksheetNameAndRowByLink(string link, string linkIdPrefix)
        {
            if (!link.StartsWith(linkIdPrefix))
                return null;

            // Only the first segment is dropped, and every segment but the last is joined back
            // with underscores: L_Costs_A_7 gives sheet Costs_A and row 7. A non-integer last
            // segment, or fewer than two segments after the first, gives null.
            var linkArgs = link.Split(_separator).Skip(1);
            if (linkArgs.Count() < 2) return null;

            if (int.TryParse(linkArgs.Last(), out int r))
                return Tuple.Create(string.Join(_separator.ToString(), linkArgs.Take(linkArgs.Count() - 1)), r);

            return null;
        }
    }
}
