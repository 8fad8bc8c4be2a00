/*
 * Builds queues of sync operations: a general export queue and a queue for editing objects.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IExportToRenreRioFromTableQueueBuilder
    {
        IEnumerable<ISyncOperation> GetOperationsQueue();

        IEnumerable<ISyncOperation> GetEditRenreRioObjectsOperationsQueue();
    }
}
