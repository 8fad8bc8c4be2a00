/*
 * Creates on the RenreRio side the room groups of the client's current building that are not there
 * yet, all in one adapter call. A group is left out if it is flagged as sharing its sync id with
 * others, or if its sync id is already a key of the RenreRio building's element map. If no group
 * remains, the adapter is not called.
 */
using System.Linq;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateRoomGroupsCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _renreRioBuildingAdapter.CurrentBuilding != null;

        public CreateRoomGroupsCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter renreRioBuildingAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            DisplayName = "Create room groups";
        }

        protected override void Start()
        {
            var lpElements = _renreRioBuildingAdapter.CurrentBuilding.SyncIdToBuildingElement;
            // ToList evaluates the filter once, so Any and CreateRoomGroups both see the same
            // list.
            var roomGroups = _clientBuildingAdapter.CurrentBuilding.RoomGroups
                .Where(x => !x.HasDuplicatesWithSameSyncId && !lpElements.ContainsKey(x.SyncId)).ToList();

            if (roomGroups.Any()) _renreRioBuildingAdapter.CreateRoomGroups(roomGroups);
        }
    }
}
