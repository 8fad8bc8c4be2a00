/*
 * Detaches the session from its current building, and is available when signed in and a building
 * is current. Start clears the building adapter's current building, then resets the building name
 * and id in the project's link settings. Unlike the BIM detach command, it does not call Save on
 * the link settings.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class DetachFromLpBuildingObjectCommand : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioWorkplaceAdapter _renreRioWorkplaceAdapter;

        public override bool IsAvailable => _renreRioWorkplaceAdapter.IsSignedIn &&
                                            _renreRioBuildingAdapter.CurrentBuilding != null;

        public DetachFromLpBuildingObjectCommand(IRenreRioBuildingAdapter renreRioBuildingAdapter, 
            IClientProjectAdapter clientProjectAdapter,
            IRenreRioWorkplaceAdapter renreRioWorkplaceAdapter)
        {
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioWorkplaceAdapter = renreRioWorkplaceAdapter;
            DisplayName = $"Detach from {_application.Brand.Name} Building Object command";
        }

        protected override void Start()
        {

            // Clearing CurrentBuilding makes this command unavailable and the attach command
            // available again.
            _renreRioBuildingAdapter.CurrentBuilding = null;

            _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingName(string.Empty);

            // An id of -1 is paired with the empty name above to mark that no building is set.
            _clientProjectAdapter.CurrentProject.LinkSettings.SetBuildingId(-1);
        }
    }
}
