/*
 * Assembles the table export queue. It logs progress, appends the builder's main operations, and
 * then appends a factory-made command that builds the edit-objects queue. Finally it clears the
 * table adapter's cached tables. Because the edit-queue command is added after the main
 * operations, it sits later in SyncOperations.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class CreateQueueFromTableCommand : BaseSyncOperation
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IExportToRenreRioFromTableQueueBuilder _exportToRenreRioFromTable;
        private readonly IExportProgressLogger _exportProgressLogger;
        private readonly ISyncOperationFactory _operationFactory;

        public CreateQueueFromTableCommand(IExportToRenreRioFromTableQueueBuilder exportToRenreRioFromTable,
            IClientTableAdapter clientTableAdapter,
            IExportProgressLogger exportProgressLogger,
            ISyncOperationFactory operationFactory)
        {
            _exportToRenreRioFromTable = exportToRenreRioFromTable;
            _clientTableAdapter = clientTableAdapter;
            _exportProgressLogger = exportProgressLogger;
            _operationFactory = operationFactory;
            DisplayName = "Creating a queue from a table";
        }

        protected override void Start()
        {
            _exportProgressLogger.Message("Exporting objects...");
            SyncOperations.AddRange(_exportToRenreRioFromTable.GetOperationsQueue());
            // The edit-queue command is queued as an operation rather than invoked here. Its edits
            // are requested when it runs, not during this Start.
            SyncOperations.Add(_operationFactory.GetOperation<BuildEditLpObjectsQueueFromTableCommand>());
            // Cache clearing comes after both GetOperationsQueue and the factory call have
            // returned. Neither of them works against cleared tables during this method.
            _clientTableAdapter.ClearCacheTables();
            _exportProgressLogger.Message("Process creating a queue of objects...");
        }
    }
}
