/*
 * Queues the work that updates BIM element links from a table. Start switches the operations
 * config into its update-links state, then gives the table adapter a new rows manager resolved
 * from the Autofac container. It appends the export queue from the queue builder, clears the
 * cached tables, and appends BuildUpdateBindingsQueueFromTableCommand after the export operations.
 * The command is available only when the user is signed in and a positive BIM reference is set.
 */
using System.Collections.Generic;
using Autofac;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Extensions;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class UpdateBindingsFromTableCommand : BaseSyncOperation
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IExportToRenreRioFromTableQueueBuilder _createAndUpdateQueueBuilder;
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IExportProgressLogger _exportProgressLogger;
        private readonly ISyncOperationFactory _operationFactory;
        private readonly IOperationsConfig _operationsConfig;

        /// <summary>
        /// A null BimRef becomes 0 and fails the check, so a BimRef of 5 enables the command while
        /// null or 0 does not.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn
                                            && (_clientProjectAdapter.CurrentProject.LinkSettings.BimRef ?? default(long)) > default(long);

        public UpdateBindingsFromTableCommand(IExportToRenreRioFromTableQueueBuilder createAndUpdateQueueBuilder, 
            IRenreRioWorkplaceAdapter workplaceAdapter, 
            IClientTableAdapter clientTableAdapter, 
            IClientProjectAdapter clientProjectAdapter,
            IExportProgressLogger exportProgressLogger,
            ISyncOperationFactory operationFactory, 
            IOperationsConfig operationsConfig)
        {
            _createAndUpdateQueueBuilder = createAndUpdateQueueBuilder;
            _workplaceAdapter = workplaceAdapter;
            _clientTableAdapter = clientTableAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _exportProgressLogger = exportProgressLogger;
            _operationFactory = operationFactory;
            _operationsConfig = operationsConfig;
            DisplayName = $"Update BIM elements links to {_application.Brand.Name} objects";
        }

        protected override void Start()
        {
            // The update-links state is switched on before any operation is queued.
            _operationsConfig.SetUpdateRenreRioBimElementsLinksState(true);
            // Resolved on every Start, so each run works with a newly built rows manager.
            _clientTableAdapter.RowsManager = AutofacContainer.Resolve<IRowsManagerBuilder>().Build();
            _exportProgressLogger.Message("Create update BIM elements bindings queue");
            // The export operations are appended ahead of the bindings command added below.
            SyncOperations.AddRange(_createAndUpdateQueueBuilder.GetOperationsQueue());
            // Cached tables are cleared after the export queue is built and before the bindings
            // command is queued.
            _clientTableAdapter.ClearCacheTables();
            SyncOperations.Add(_operationFactory.GetOperation<BuildUpdateBindingsQueueFromTableCommand>());
            _exportProgressLogger.Message("Update BIM elements bindings...");
        }
    }
}
