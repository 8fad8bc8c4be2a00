/*
 * Extends the building adapter with bulk creation of rooms and room groups.
 */
using System.Collections.Generic;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Model
{
    public interface IRenreRioBuildingAdapter : IBuildingAdapter
    {
        void CreateRooms(List<Room> rooms);
        void CreateRoomGroups(List<RoomGroup> roomGroups);
    }
}
