/*
 * Loads the levels of the RenreRio building that the building adapter already holds, using the
 * shared builder.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpBuildingLevelsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpBuildingLevelsOperation(IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ILpBuildingBuilder lpBuildingBuilder)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load levels from " + _application.Brand.Name;
        }

        protected override void Start()
        {
            // A loaded building is required: without one it throws before the builder is asked for
            // levels, so a building load must run first.
            if (_renreRioBuildingAdapter.CurrentBuilding == null)
                throw new NullReferenceException(_application.Brand.Name + " object is not loaded");
            _lpBuildingBuilder.LoadLevels();
        }
    }
}
