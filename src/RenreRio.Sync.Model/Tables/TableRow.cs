/*
 * Identifies one worksheet row by index and link id, both fixed at construction, with settable
 * create and edit flags.
 */
#region

using RenreRio.Plugin.Sdk.Abstract.Tables;

#endregion

namespace RenreRio.Sync.Model.Tables
{
    public class TableRow : IRow
    {
        public int RowIndex { get; }
        public IWorksheet Worksheet { get; }
        public string LinkId { get; }
        public bool CanCreate { get; set; }
        public bool CanEdit { get; set; }


        public TableRow(IWorksheet worksheet, int rowIndex, string linkId)
        {
            Worksheet = worksheet;
            RowIndex = rowIndex;
            LinkId = linkId;
        }
    }
}
