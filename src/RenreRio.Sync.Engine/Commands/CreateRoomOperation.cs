/*
 * Passes the room list given at construction to the RenreRio building adapter's CreateRooms when
 * started. The list is held by reference, so any change made to it before Start is what gets
 * created.
 */
using System.Collections.Generic;
using RenreRio.Sync.Model;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateRoomOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _lpBuildingAdapter;
        private readonly List<Room> _rooms;

        public CreateRoomOperation(IRenreRioBuildingAdapter lpBuildingAdapter, List<Room> rooms)
        {
            _lpBuildingAdapter = lpBuildingAdapter;
            _rooms = rooms;
            DisplayName = "Create room";
        }

        protected override void Start()
        {
            _lpBuildingAdapter.CreateRooms(_rooms);
        }
    }
}
