/*
 * Turns the table objects waiting for update into pairs of BIM binding operations. It is available
 * only when the user is signed in and the project's link settings hold a positive BimRef. For each
 * client object with a first BIM element, it picks a BimRef and appends an update operation
 * followed by a check operation. Both operations are built from identical values.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args;
using RenreRio.Sync.Model.Adapters;
using System.Linq;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class BuildUpdateBindingsQueueFromTableCommand : BaseSyncOperation
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IExportProgressLogger _exportProgressLogger;
        private readonly ISyncOperationFactory _operationFactory;

        /// <summary>
        /// The positive project BimRef is checked here, at availability time, and Start relies on
        /// it as the fallback. Start itself does not check it again.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter.CurrentProject.LinkSettings.BimRef > 0;

        public BuildUpdateBindingsQueueFromTableCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientTableAdapter clientTableAdapter, IClientProjectAdapter clientProjectAdapter, IExportProgressLogger exportProgressLogger, ISyncOperationFactory operationFactory)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientTableAdapter = clientTableAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _exportProgressLogger = exportProgressLogger;
            _operationFactory = operationFactory;
            DisplayName = "Build update BIM elements links from table commands";
        }

        protected override void Start()
        {
            _exportProgressLogger.Message("Build update BIM elements bindings queue...");
            foreach (var clientObject in _clientTableAdapter.ClientObjectsToUpdate)
            {
                // Objects whose BimElements is null or empty, or whose first entry is null, are
                // skipped. FirstOrDefault yields null in all three cases.
                if (clientObject.BimElements?.FirstOrDefault() == null) continue;

                var bimRef = clientObject.BimRef;
                // The object's own BimRef is used when it is 1 or more. Null, zero or negative
                // values fall back to the project's BimRef. For example, an object BimRef of 0
                // with a project BimRef of 42 gives 42.
                if (bimRef == null || bimRef < 1) bimRef = _clientProjectAdapter.CurrentProject.LinkSettings.BimRef;

                // Update and check each get their own args instance with the same values. The
                // check is added immediately after its update, so every pair stays adjacent in
                // SyncOperations.
                SyncOperations.Add(_operationFactory.GetOperation<UpdateBimBindingsOperation>(new UpdateBimBindingsOperationArgs(bimRef.Value, clientObject.CyraliaObjectId, clientObject.BimElements, _clientProjectAdapter.CurrentProject.BimElementIdType)));
                SyncOperations.Add(_operationFactory.GetOperation<CheckUpdateBimBindingsOperation>(new UpdateBimBindingsOperationArgs(bimRef.Value, clientObject.CyraliaObjectId, clientObject.BimElements, _clientProjectAdapter.CurrentProject.BimElementIdType)));
            }
        }
    }
}
