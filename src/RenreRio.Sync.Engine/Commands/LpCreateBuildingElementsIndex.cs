using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Rebuilds the building's SyncId-to-element index from scratch. Empty and duplicate SyncIds
    /// are reported as messages instead of throwing.
    /// </summary>
    public sealed class LpCreateBuildingElementsIndex : BaseSyncOperation
    {
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IBuildingAdapter _buildingAdapter;
        private Building _building;
        private string _idKey;
        private List<string> _conflictKeys;

        public LpCreateBuildingElementsIndex(IClientBuildingAdapter clientBuildingAdapter,
            IBuildingAdapter buildingAdapter)
        {
            _clientBuildingAdapter = clientBuildingAdapter;
            _buildingAdapter = buildingAdapter;
            DisplayName = "Create building elements index";
        }

        protected override void Start()
        {
            _building = _buildingAdapter.CurrentBuilding;
            _idKey = _clientBuildingAdapter.IdKey;
            _conflictKeys = new List<string>();

            // Cleared first so that entries from an earlier run never count as duplicates.
            _building.SyncIdToBuildingElement.Clear();

            // The building goes in first, so its fallback SyncId is registered before any child
            // object can claim the same key.
            AddObjectsToIndex(new List<BaseObject> {_building});
            AddObjectsToIndex(_building.EquipmentOutside);
            AddObjectsToIndex(_building.EquipmentTypes);
            AddObjectsToIndex(_building.Levels);
            AddObjectsToIndex(_building.GetAllEquipmentInstancesInRooms());
            AddObjectsToIndex(_building.GetAllRooms());

            SetNullValueForConflictKeys();
        }

        private void AddObjectsToIndex(IEnumerable<BaseObject> objectsToAdd)
        {
            // Iterates over a copy, so a lazily built sequence is evaluated only once.
            foreach (var ob in objectsToAdd.ToList())
            {
                var syncId = ob.SyncId;
                // Only the building itself falls back to the root SyncId from metadata. Any other
                // object with a null SyncId is reported as empty.
                if (syncId == null && ob is Building)
                {
                    ob.SyncId = _lpMetadata.BuildingFields.RootBuildingObjectSyncId;
                    syncId = ob.SyncId;
                }

                if (string.IsNullOrWhiteSpace(syncId))
                {
                    var mess = "SynchronisationId is empty";
                    var details = $"{_buildingAdapter.Name}, Name: {ob.Name}, id: {ob.GetValue(_idKey)}, {_application.Brand.Name} object id: {ob.CyraliaObjectId}" +
                                  "Object will be skipped";
                    Messages.Add(new SyncMessage(mess, details));
                }
                else if (_building.SyncIdToBuildingElement.TryGetValue(syncId, out var buildingElement))
                {
                    var mess = $"There is an object with the same identifier: \"{syncId}\"";
                    var details = $"{_buildingAdapter.Name}, First object - Name: " +
                                  $"{ob.Name}, Id: {ob.GetValue(_idKey).ValueAsString()}, {_application.Brand.Name} object id: {ob.CyraliaObjectId}{System.Environment.NewLine}" +
                                  $"Second object - Name: {buildingElement.Name}, " +
                                  $"Id: {buildingElement.GetValue(_idKey).ValueAsString()}, {_application.Brand.Name} object id: {buildingElement.CyraliaObjectId}{System.Environment.NewLine}" +
                                  "Objects will be skipped";
                    Messages.Add(new SyncMessage(mess, details));

                    // A key that collides several times is added once per collision. Setting the
                    // flag again is harmless.
                    _conflictKeys.Add(syncId);
                }
                else
                    _building.SyncIdToBuildingElement.Add(syncId, ob);
            }
        }

        /// <summary>
        /// Flags the element kept in the index for each colliding key. It stays in the index and is
        /// not set to null.
        /// </summary>
        private void SetNullValueForConflictKeys()
        {
            foreach (var conflictKey in _conflictKeys)
            {
                _building.SyncIdToBuildingElement[conflictKey].HasDuplicatesWithSameSyncId = true;
            }
        }
    }
}
