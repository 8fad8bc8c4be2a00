/*
 * First step of the table export. It switches the operations config to its edit-objects state and
 * gives the table adapter a freshly built rows manager. It then appends a container-resolved
 * CreateQueueFromTableCommand to its own operations. The rows manager is in place before that
 * follow-up command is resolved and queued.
 */
using Autofac;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class ExportToRenreRioFromTableCommand : BaseSyncOperation
    {
        private readonly IOperationsConfig _operationsConfig;
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IRowsManagerBuilder _rowsManagerBuilder;

        public ExportToRenreRioFromTableCommand(IOperationsConfig operationsConfig, IClientTableAdapter clientTableAdapter, IRowsManagerBuilder rowsManagerBuilder)
        {
            _operationsConfig = operationsConfig;
            _clientTableAdapter = clientTableAdapter;
            _rowsManagerBuilder = rowsManagerBuilder;
            DisplayName = "Getting objects for creating";
        }

        protected override void Start()
        {
            _operationsConfig.SetEditRenreRioObjectState();
            _clientTableAdapter.RowsManager = _rowsManagerBuilder.Build();
            // Resolving from the Autofac container supplies the follow-up command's dependencies.
            // This class does not have to hold them.
            SyncOperations.Add(AutofacContainer.Resolve<CreateQueueFromTableCommand>());
        }
    }
}
