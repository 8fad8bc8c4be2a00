/*
 * Exports rooms in two stages. The command queues a building-object load, room-object creation, a
 * room-object load, a building comparison, the user's sync comparison step and, last,
 * BuildUpdateRoomsQueueOperation. Because SyncViewModel.Execute runs each operation's own queue
 * right after that operation, the room update operations are only built and run once everything
 * before them has completed.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class ExportRoomsCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ILoadBuildingObjectOperationQueueBuilder _loadBuildingObjectOperationQueueBuilder;
        private readonly ISyncOperationFactory _syncOperationFactory;
        private readonly ICreateLpRoomObjectsOperationQueueBuilder _createRoomObjectsOperationQueueBuilder;
        private readonly ILoadLpRoomObjectsQueueBuilder _loadLpRoomObjectsQueueBuilder;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        public ExportRoomsCommand(IRenreRioWorkplaceAdapter workplaceAdapter, ILoadBuildingObjectOperationQueueBuilder loadBuildingObjectOperationQueueBuilder,
            ISyncOperationFactory syncOperationFactory, ICreateLpRoomObjectsOperationQueueBuilder createRoomObjectsOperationQueueBuilder,
            ILoadLpRoomObjectsQueueBuilder loadLpRoomObjectsQueueBuilder)
        {
            _workplaceAdapter = workplaceAdapter;
            _loadBuildingObjectOperationQueueBuilder = loadBuildingObjectOperationQueueBuilder;
            _syncOperationFactory = syncOperationFactory;
            _createRoomObjectsOperationQueueBuilder = createRoomObjectsOperationQueueBuilder;
            _loadLpRoomObjectsQueueBuilder = loadLpRoomObjectsQueueBuilder;
            DisplayName = "Export room objects on workplace";
        }

        protected override void Start()
        {
            // The list order is the run order. Creation sits between the two loads, and the
            // comparison follows both.
            SyncOperations.AddRange(_loadBuildingObjectOperationQueueBuilder.Build());
            SyncOperations.AddRange(_createRoomObjectsOperationQueueBuilder.Build());
            SyncOperations.AddRange(_loadLpRoomObjectsQueueBuilder.Build());

            SyncOperations.Add(_syncOperationFactory.GetOperation<CompareBuildingsOperation>());
            SyncOperations.Add(_syncOperationFactory.GetOperation<UserSyncCompareBuildingsOperation>());
            SyncOperations.Add(_syncOperationFactory.GetOperation<BuildUpdateRoomsQueueOperation>());

            // This message is added as soon as the queue is built, before any queued operation has
            // run.
            Messages.Add(new SyncMessage("Export rooms commands queue is created", "", SyncMessageLevel.Info));
        }
    }

    /// <summary>
    /// Calls the room queue builder only when its own turn comes in the run, after the earlier
    /// siblings have completed. The resulting operations become its own children and run
    /// immediately after it.
    /// </summary>
    public sealed class BuildUpdateRoomsQueueOperation : BaseSyncOperation
    {
        private readonly ISyncRoomsOperationQueueBuilder _operationsBuilder;

        public BuildUpdateRoomsQueueOperation(ISyncRoomsOperationQueueBuilder operationsBuilder)
        {
            _operationsBuilder = operationsBuilder;
            DisplayName = "Build update rooms operations queue";
        }

        protected override void Start()
        {
            SyncOperations.AddRange(_operationsBuilder.Build());
        }
    }
}
