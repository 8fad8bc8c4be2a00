/*
 * Wraps the creation of one object from a table row. The constructor keeps the row, its parent
 * rows and its dependent rows, and Start passes all three to the creator. The display name is
 * fixed at construction from the row.
 */
using RenreRio.Plugin.Sdk.Abstract.Tables;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class RenreRioObjectFromTableCreatorCommand : BaseSyncOperation
    {
        private readonly IRenreRioObjectFromTableCreator _renreRioObjectFromTableCreator;
        private readonly IRow _currentRow;
        private readonly IEnumerable<IRow> _rowsParentObjects;
        private readonly IEnumerable<IRow> _dependedObjects;

        public RenreRioObjectFromTableCreatorCommand(IRenreRioObjectFromTableCreator renreRioObjectFromExcelCreator, IRow currentRow, IEnumerable<IRow> rowsParentObjects, IEnumerable<IRow> dependedObjects)
        {
            _renreRioObjectFromTableCreator = renreRioObjectFromExcelCreator;
            _currentRow = currentRow;
            _rowsParentObjects = rowsParentObjects;
            _dependedObjects = dependedObjects;
            // GetDisplayName reads _currentRow, so it must run after that field is assigned. If it
            // ran earlier, the field would still be null.
            DisplayName = GetDisplayName();
        }

        protected override void Start()
        {
            _renreRioObjectFromTableCreator.Create(_currentRow, _rowsParentObjects, _dependedObjects);
        }

        private string GetDisplayName()
        {
            // The link id is used when it is non-empty. Otherwise the name gives the sheet and the
            // row index. For example, an empty LinkId on row 7 of sheet Rooms gives "The creation
            // of an object from sheet Rooms from row number 7".
            return !string.IsNullOrEmpty(_currentRow.LinkId)
                ? $"The creation of an object with link id {_currentRow.LinkId}"
                : $"The creation of an object from sheet {_currentRow.Worksheet.Name} from row number {_currentRow.RowIndex}";
        }
    }
}
