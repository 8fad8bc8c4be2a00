/*
 * Assembles the full equipment export as a queue of operations and runs no sync work itself.
 * Operations are queued in a fixed order: load the workplace building, create and load rooms,
 * create and load equipment, compare buildings, the user compare step, then building the update
 * operations. BuildUpdateEquipmentInstancesQueueOperation calls its builder only when it starts,
 * so update operations are built then rather than while the export queue is assembled.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class ExportEquipmentCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ILoadBuildingObjectOperationQueueBuilder _loadBuildingObjectOperationQueueBuilder;
        private readonly ISyncOperationFactory _syncOperationFactory;
        private readonly ICreateLpRoomObjectsOperationQueueBuilder _createRoomObjectsOperationQueueBuilder;
        private readonly ICreateLpEquipmentObjectsOperationQueueBuilder _createEquipmentObjectsOperationQueueBuilder;
        private readonly ILoadLpRoomObjectsQueueBuilder _loadLpRoomObjectsQueueBuilder;
        private readonly ILoadLpEquipmentObjectsQueueBuilder _loadEquipmentObjectsOperationsQueueBuilder;

        /// <summary>
        /// Unlike the create commands, this one only requires sign-in.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        public ExportEquipmentCommand(IRenreRioWorkplaceAdapter workplaceAdapter, ILoadBuildingObjectOperationQueueBuilder loadBuildingObjectOperationQueueBuilder, ISyncOperationFactory syncOperationFactory, ICreateLpRoomObjectsOperationQueueBuilder createRoomObjectsOperationQueueBuilder, ICreateLpEquipmentObjectsOperationQueueBuilder createEquipmentObjectsOperationQueueBuilder, ILoadLpRoomObjectsQueueBuilder loadLpRoomObjectsQueueBuilder, ILoadLpEquipmentObjectsQueueBuilder loadEquipmentObjectsOperationsQueueBuilder)
        {
            _workplaceAdapter = workplaceAdapter;
            _loadBuildingObjectOperationQueueBuilder = loadBuildingObjectOperationQueueBuilder;
            _syncOperationFactory = syncOperationFactory;
            _createRoomObjectsOperationQueueBuilder = createRoomObjectsOperationQueueBuilder;
            _createEquipmentObjectsOperationQueueBuilder = createEquipmentObjectsOperationQueueBuilder;
            _loadLpRoomObjectsQueueBuilder = loadLpRoomObjectsQueueBuilder;
            _loadEquipmentObjectsOperationsQueueBuilder = loadEquipmentObjectsOperationsQueueBuilder;
            DisplayName = "Export equipment objects on workplace";
        }

        protected override void Start()
        {
            // Each builder's Build runs now, while the queue is assembled, and the lists are
            // appended in this order, rooms before equipment.
            SyncOperations.AddRange(_loadBuildingObjectOperationQueueBuilder.Build());
            SyncOperations.AddRange(_createRoomObjectsOperationQueueBuilder.Build());
            SyncOperations.AddRange(_loadLpRoomObjectsQueueBuilder.Build());
            SyncOperations.AddRange(_createEquipmentObjectsOperationQueueBuilder.Build());
            SyncOperations.AddRange(_loadEquipmentObjectsOperationsQueueBuilder.Build());

            // The comparison operations are obtained from the factory by type and queued after all
            // load and create operations.
            SyncOperations.Add(_syncOperationFactory.GetOperation<CompareBuildingsOperation>());

            SyncOperations.Add(_syncOperationFactory.GetOperation<UserSyncCompareBuildingsOperation>());
            
            // Added last, after both compare steps.
            SyncOperations.Add(_syncOperationFactory.GetOperation<BuildUpdateEquipmentInstancesQueueOperation>());

            Messages.Add(new SyncMessage("Export equipment commands queue is created", "", RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));

        }
    }

    /// <summary>
    /// Holds the equipment update builder and calls it only when this operation starts, not when it
    /// is queued.
    /// </summary>
    public sealed class BuildUpdateEquipmentInstancesQueueOperation : BaseSyncOperation
    {
        private readonly ISyncEquipmentOperationQueueBuilder _operationsBuilder;

        public BuildUpdateEquipmentInstancesQueueOperation(
            ISyncEquipmentOperationQueueBuilder operationsBuilder)
        {
            _operationsBuilder = operationsBuilder;
            DisplayName = "Build update equipment instances operations queue";
        }

        protected override void Start()
        {
            // The built operations are appended to this operation's own SyncOperations.
            SyncOperations.AddRange(_operationsBuilder.Build());
        }
    }
}
