/*
 * Plans room creation for a sync by reading every room of the client building and matching each
 * one by SyncId against the rooms of the other building. A matched room is linked to the object id
 * that already exists there and reported in an info message. An unmatched room gets its own queued
 * CreateRoomOperation. Start creates no rooms itself.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateRoomsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBuildingAdapter _lpBuildingAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;

        public CreateRoomsOperation(IRenreRioBuildingAdapter lpBuildingAdapter, IClientBuildingAdapter clientBuildingAdapter)
        {
            _lpBuildingAdapter = lpBuildingAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;

            Name = "CreateRoomsOperation";
            DisplayName = "Create rooms";
        }

        protected override void Start()
        {
            var clientRooms = _clientBuildingAdapter.CurrentBuilding.GetAllRooms();

            // With no client rooms the method returns before it reads the other building, and the
            // completion message at the end is not added.
            if (!clientRooms.Any())
            {
                return;
            }

            var currentLpBuilding = _lpBuildingAdapter.CurrentBuilding;
            var synchronizationIdKey = _clientBuildingAdapter.SynchronizationIdKey;
            var allLpRooms = currentLpBuilding.GetAllRooms();

            foreach (var room in clientRooms)
            {
                // Rooms flagged as sharing a sync id with another room are skipped entirely: they
                // are neither linked, reported nor queued.
                if (room.HasDuplicatesWithSameSyncId)
                {
                    continue;
                }

                // This runs a linear search per client room, so the cost grows with the product of
                // both room counts, and when several rooms match, the first one is used.
                var existingLpRoom = allLpRooms.FirstOrDefault(r => r.SyncId == room.SyncId);

                if (existingLpRoom != null)
                {
                    var description = "Number: " + existingLpRoom.GetValue(_knownIds.RoomNumber).ValueAsString() + ", Name: " + existingLpRoom.Name + ", Client application object id: " + existingLpRoom.GetValue(_clientBuildingAdapter.IdKey).ValueAsString() + ", " + string.Format("{0} object Id: {1}", _application.Brand.Name, existingLpRoom.CyraliaObjectId);

                    Messages.Add(new SyncMessage("Room already exists on " + _application.Brand.Name + " workplace",
                        description, SyncMessageLevel.Info));

                    // Copying the existing object id onto the client room and onto each of its
                    // equipment entries ties them to the room that already exists instead of
                    // queuing a second one.
                    room.CyraliaObjectId = existingLpRoom.CyraliaObjectId;

                    room.Equipment.ForEach(x => x.LpRoomId = existingLpRoom.CyraliaObjectId);

                    continue;
                }

                // Each unmatched room is wrapped in a one-element list and queued in
                // SyncOperations, so it becomes a separate follow-up operation.
                SyncOperations.Add(new CreateRoomOperation(_lpBuildingAdapter, new List<Room> { room }));
            }

            // This message is added whenever at least one client room existed, even if every room
            // was skipped or matched.
            Messages.Add(new SyncMessage("Check alredy exists rooms on " + _application.Brand.Name + " workplace is completed", "", SyncMessageLevel.Info));
        }
    }
}
