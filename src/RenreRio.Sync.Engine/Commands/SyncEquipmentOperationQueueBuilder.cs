/*
 * Configures the shared sync queue builder for equipment. The constructor fills the inherited
 * fields with the injected dependencies and sets the type list. The class adds no methods. Its
 * constructor differs from the rooms builder only in the two extra equipment types.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class SyncEquipmentOperationQueueBuilder : SyncOperationQueueBuilder, ISyncEquipmentOperationQueueBuilder
    {
        public SyncEquipmentOperationQueueBuilder(IClientBuildingAdapter clientBuildingAdapter, IRenreRioBuildingAdapter renreRioBuildingAdapter, IObjectsComparer comparer, ILpObjectsEditor objectsEditor, IRenreRioBimAdapter renreRioBimAdapter, ISyncOperationFactory operationFactory)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _comparer = comparer;
            _objectsEditor = objectsEditor;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _operationFactory = operationFactory;
            // The order is Building, Level, RoomGroup and Room, then EquipmentType before
            // EquipmentInstance. It is the rooms list extended by the two equipment types, with
            // types listed ahead of their instances.
            _typesQueue = new[] {
                typeof(Building),
                typeof(Level),
                typeof(RoomGroup),
                typeof(Room),
                typeof(EquipmentType),
                typeof(EquipmentInstance)
            };
        }
    }
}
