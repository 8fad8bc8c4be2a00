/*
 * Creates an object from a table row, given that row's parent rows and depended rows.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IRenreRioObjectFromTableCreator
    {
        void Create(IRow currentRow, IEnumerable<IRow> rowsParentObjects, IEnumerable<IRow> rowDependedObjects);
    }
}
