/*
 * Attaches the session to a building without doing the loading itself. When the user is signed in
 * and no building is current, Start queues a single LoadBuildingOperation from the factory as a
 * child operation. That queued step does the actual work.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class AttachLpBuildingObjectCommand : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IRenreRioWorkplaceAdapter _renreRioWorkplaceAdapter;
        private readonly ISyncOperationFactory _syncOperationFactory;

        /// <summary>
        /// Available only when signed in and no building is current;
        /// DetachFromLpBuildingObjectCommand uses the opposite building check, so at most one of
        /// the two is offered at a time.
        /// </summary>
        public override bool IsAvailable => _renreRioWorkplaceAdapter.IsSignedIn &&
                                            _renreRioBuildingAdapter.CurrentBuilding == null;

        public AttachLpBuildingObjectCommand(IRenreRioBuildingAdapter renreRioBuildingAdapter,
            IRenreRioWorkplaceAdapter renreRioWorkplaceAdapter, ISyncOperationFactory syncOperationFactory)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _renreRioWorkplaceAdapter = renreRioWorkplaceAdapter;
            _syncOperationFactory = syncOperationFactory;
            DisplayName = $"Attach {_application.Brand.Name} Building object command";
        }

        protected override void Start()
        {
            SyncOperations.Add(_syncOperationFactory.GetOperation<LoadBuildingOperation>(null));
        }
    }
}
