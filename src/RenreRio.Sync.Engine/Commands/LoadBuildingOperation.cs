/*
 * Loads a RenreRio building through the builder, either by an explicit id or through the builder's
 * parameterless load. It then records the loaded building's name and id in the client project's
 * link settings. An id set with SetBuildingId is used for one successful run only.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadBuildingOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ILpBuildingBuilder _lpBuildingBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private long _buildingLpId;

        public LoadBuildingOperation(IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ILpBuildingBuilder lpBuildingBuilder, IClientProjectAdapter clientProjectAdapter)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _lpBuildingBuilder = lpBuildingBuilder;
            _clientProjectAdapter = clientProjectAdapter;
            DisplayName = "Load Building operation";
            _buildingLpId = 0;
        }

        /// <summary>
        /// This is a fluent setter, so a caller can write SetBuildingId(42).Execute(). Ids of zero
        /// or below fall back to the parameterless load.
        /// </summary>
        public LoadBuildingOperation SetBuildingId(long id)
        {
            _buildingLpId = id;
            return this;
        }

        protected override void Start()
        {
            if (_buildingLpId > 0)
                _lpBuildingBuilder.LoadBuilding(_buildingLpId);
            else
                _lpBuildingBuilder.LoadBuilding();
            // If nothing loaded, the link settings get an empty name and id -1 before the throw,
            // so the previous building's data is not left in them.
            if (_renreRioBuildingAdapter.CurrentBuilding == null)
            {
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingName(string.Empty);
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingId(-1);
                throw new ArgumentNullException("IRenreRioBuildingAdapter.CurrentBuilding",
                    _application.Brand.Name + " Building object is not loaded");
            }

            _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingName(
                _renreRioBuildingAdapter.CurrentBuilding.Name);
            _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingId(_renreRioBuildingAdapter.CurrentBuilding.Id);
            // The id is reset after success so that the next run without SetBuildingId uses the
            // parameterless load. A throw above skips this reset, so the id is kept for a retry.
            _buildingLpId = 0;
        }
    }
}
