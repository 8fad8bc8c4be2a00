/*
 * Loads equipment instances that lie outside rooms through the shared builder. Unlike the in-rooms
 * operation, it makes no room check and runs whether or not the building has rooms.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpEquipmentInstancesOutsideOperation : BaseSyncOperation
    {
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpEquipmentInstancesOutsideOperation(ILpBuildingBuilder lpBuildingBuilder)
        {
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load " + _application.Brand.Name + " equipment instances outside rooms operation";
        }

        protected override void Start()
        {
            _lpBuildingBuilder.LoadEquipmentInstancesOutside();
        }
    }
}
