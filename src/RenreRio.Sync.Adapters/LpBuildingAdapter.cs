/*
 * Creates objects for lists of rooms and room groups from templates built from the building
 * category name plus the room or room-group type name. Each new id is written back onto the model:
 * on the room and its equipment, or on the group and its rooms. Before a room is created, its name
 * value is set and, after creation, a task relation is registered with the current project. Two
 * creators, one for rooms and one for groups, are made on first use and kept for later calls.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using static RenreRio.Sync.Model.LpMetadata;

namespace RenreRio.Sync.Adapters
{
    public class LpBuildingAdapter : IRenreRioBuildingAdapter, IBuildingAdapter
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly LpMetadataRoomFields _roomsMetadata;

        private CyraliaObjectCreator _roomsCreator;
        private CyraliaObjectCreator _roomGroupsCreator;

        public Building CurrentBuilding { get; set; }
        public string Name { get; set; }

        public LpBuildingAdapter(
              IRenreRioWorkplaceAdapter workplaceAdapter
            , ICyraliaObjectTemplateBuilder templateBuilder
            , IClientProjectAdapter clientProjectAdapter
            , IApplication application
            )
        {
            Name = application.Brand.Name;
            _roomsMetadata = new LpMetadataRoomFields();
            _workplaceAdapter = workplaceAdapter;
            _templateBuilder = templateBuilder;
            _clientProjectAdapter = clientProjectAdapter;
        }

        private void CreateRoom(Room room, ICyraliaObjectTemplate template)
        {
            if (_roomsCreator == null)
            {
                _roomsCreator = new CyraliaObjectCreator(_workplaceAdapter, _clientProjectAdapter);
            }
            // Number "101" and RoomName "Lobby" give "101 - Lobby"; the value is set before Create
            // is called.
            room.GetValue(_roomsMetadata.Name).Set(string.Concat(room.Number, " - ", room.RoomName));
            // The returned id is stored on the room and copied into each equipment item's
            // LpRoomId.
            var lpRoomId = _roomsCreator.Create(template, room, true, false);
            room.CyraliaObjectId = lpRoomId;
            room.Equipment.ForEach(x => x.LpRoomId = lpRoomId);
            // Keys the relation by the new id, passing the room's UniqueId for both remaining
            // arguments; needs CurrentProject to be set.
            _clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.SetTaskRelation(lpRoomId, room.UniqueId, room.UniqueId);
        }

        public void CreateRooms(List<Room> rooms)
        {
            // Built once per call and shared by every room; an empty list still builds it.
            var template = _templateBuilder.Build(_workplaceAdapter.RenreRioMetadata.BuildingFields.BuildingCategoryName, _roomsMetadata.RoomTypeName);
            foreach (var room in rooms)
            {
                CreateRoom(room, template);
            }
        }

        public void CreateRoomGroups(List<RoomGroup> roomGroups)
        {
            // An empty list returns before the creator or template is made.
            if (!roomGroups.Any()) return;
            if (_roomGroupsCreator == null)
            {
                _roomGroupsCreator = new CyraliaObjectCreator(_workplaceAdapter, _clientProjectAdapter);
            }
            var template = _templateBuilder.Build(_workplaceAdapter.RenreRioMetadata.BuildingFields.BuildingCategoryName, _roomsMetadata.RoomGroupTypeName);
            foreach (var roomGroup in roomGroups)
            {
                CreateRoomGroup(roomGroup, template);
            }
        }

        private void CreateRoomGroup(RoomGroup roomGroup, ICyraliaObjectTemplate template)
        {
            // Depends on _roomGroupsCreator having been set by CreateRoomGroups, its only caller.
            var lpRoomGroupId = _roomGroupsCreator.Create(template, roomGroup, false, false);
            roomGroup.CyraliaObjectId = lpRoomGroupId;
            // A room listed in several groups keeps the id of the last group processed.
            roomGroup.Rooms.ForEach(x => x.LpGroupFunctionId = lpRoomGroupId);
        }
    }
}
