/*
 * Loads equipment manufacturers through the shared builder once a RenreRio building is loaded in
 * the building adapter.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpEquipmentManufacturersOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpEquipmentManufacturersOperation(IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ILpBuildingBuilder lpBuildingBuilder)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load equipment specializations operation";
        }

        protected override void Start()
        {
            // Throws when no building is loaded, so the builder is asked for manufacturers only
            // after a building load has left a current building.
            if (_renreRioBuildingAdapter.CurrentBuilding == null)
                throw new NullReferenceException(_application.Brand.Name + " Building object is not loaded");
            _lpBuildingBuilder.LoadManufacturers();
        }
    }
}
