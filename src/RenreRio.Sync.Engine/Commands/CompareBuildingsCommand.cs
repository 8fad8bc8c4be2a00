/*
 * Builds the Compare buildings chain: its Start fills its own queue with the operations that load
 * building objects, room objects and equipment objects, then a building comparison and the user's
 * comparison step. SyncViewModel.Execute runs these queued operations one by one after this
 * command completes, in the order they were added.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class CompareBuildingsCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ILoadBuildingObjectOperationQueueBuilder _loadBuildingObjectOperationQueueBuilder;
        private readonly ILoadLpRoomObjectsQueueBuilder _loadLpRoomObjectsQueueBuilder;
        private readonly ILoadLpEquipmentObjectsQueueBuilder _loadEquipmentObjectsQueueBuilder;
        private readonly ISyncOperationFactory _syncOperationFactory;

        /// <summary>
        /// Only sign-in is checked. No current building is required here, unlike
        /// CreateLevelsCommand.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        public CompareBuildingsCommand(IRenreRioWorkplaceAdapter workplaceAdapter, ILoadBuildingObjectOperationQueueBuilder loadBuildingObjectOperationQueueBuilder,
            ILoadLpRoomObjectsQueueBuilder loadLpRoomObjectsQueueBuilder, ILoadLpEquipmentObjectsQueueBuilder loadEquipmentObjectsQueueBuilder,
            ISyncOperationFactory syncOperationFactory)
        {
            _workplaceAdapter = workplaceAdapter;
            _loadBuildingObjectOperationQueueBuilder = loadBuildingObjectOperationQueueBuilder;
            _loadLpRoomObjectsQueueBuilder = loadLpRoomObjectsQueueBuilder;
            _loadEquipmentObjectsQueueBuilder = loadEquipmentObjectsQueueBuilder;
            _syncOperationFactory = syncOperationFactory;
            DisplayName = "Compare buildings";
        }

        /// <summary>
        /// The comparison operations are added last so they run after every load operation queued
        /// above them.
        /// </summary>
        protected override void Start()
        {
            SyncOperations.AddRange(_loadBuildingObjectOperationQueueBuilder.Build());
            SyncOperations.AddRange(_loadLpRoomObjectsQueueBuilder.Build());
            SyncOperations.AddRange(_loadEquipmentObjectsQueueBuilder.Build());
            SyncOperations.Add(_syncOperationFactory.GetOperation<CompareBuildingsOperation>());
            SyncOperations.Add(_syncOperationFactory.GetOperation<UserCompareBuildingsOperation>());
        }
    }
}
