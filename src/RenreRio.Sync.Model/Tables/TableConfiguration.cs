/*
 * Settable table layout: start column and row, optional column indexes for object id and type
 * name, an edit flag, the known-id row and the columns holding links.
 */
#region

using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Tables;

#endregion

namespace RenreRio.Sync.Model.Tables
{
    public class TableConfiguration : ITableConfiguration
    {
        public int StartIndexColumn { get; set; }
        public int StartIndexRow { get; set; }
        public int? IndexColumnRenreRioObjectId { get; set; }
        public int? TypeNameIndexColumn { get; set; }
        public bool CanEditRenreRioObject { get; set; }
        public int IndexRowKnownId { get; set; }
        public IEnumerable<int> ColumnNumbersWithLinks { get; set; }
    }
}
