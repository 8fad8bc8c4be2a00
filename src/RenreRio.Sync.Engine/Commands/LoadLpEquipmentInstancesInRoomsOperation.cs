/*
 * Loads equipment instances located in rooms of the current RenreRio building, using the shared
 * builder.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System.Linq;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpEquipmentInstancesInRoomsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpEquipmentInstancesInRoomsOperation(IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ILpBuildingBuilder lpBuildingBuilder)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load " + _application.Brand.Name + " equipment instances in Rooms operation";
        }

        protected override void Start()
        {
            // If the building has no rooms, an informational message is added and the builder is
            // not called, so the operation ends without an exception. Otherwise the builder loads
            // the instances.
            if (!_renreRioBuildingAdapter.CurrentBuilding.GetAllRooms().Any())
                Messages.Add(new SyncMessage("There are no rooms in the " + _application.Brand.Name + " building object"));
            else
                _lpBuildingBuilder.LoadEquipmentInstancesInRooms();
        }
    }
}
