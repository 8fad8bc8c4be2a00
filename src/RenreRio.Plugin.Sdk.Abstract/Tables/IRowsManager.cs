/*
 * Supplies the row queue and each row's parent and depended rows, which are the inputs
 * IRenreRioObjectFromTableCreator.Create takes.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Управляет очередью строк
    /// </summary>
    public interface IRowsManager
    {
        IEnumerable<IRow> GetRowsQueue();

        IEnumerable<IRow> GetParentsRowsByRow(IRow row);

        IEnumerable<IRow> GetDependedOnRowsByRow(IRow row);
    }
}
