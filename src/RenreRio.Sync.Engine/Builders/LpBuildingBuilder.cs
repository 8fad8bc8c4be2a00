/*
 * Loads a building and its levels, rooms, equipment, room groups, BIM models and dictionaries from
 * the workplace, and links each loaded object to the matching element of the client building
 * model. Each loader builds typed objects with LpObjectBuilder by following one attribute of a
 * parent template, stamps each object with its own id and its parent ids, and looks up the client
 * counterpart by sync id to copy the id back. The loaded building lives in the building adapter's
 * CurrentBuilding, and the client model lives in the client building adapter's CurrentBuilding.
 * LoadBuilding must run first because the other loaders read that building. LoadLevels must run
 * before LoadRooms, and LoadRooms must run before LoadEquipmentInstancesInRooms, because each
 * reads the collection the one before it fills.
 */
using Autofac;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Compare.Wpf;
using RenreRio.Plugin.Sdk.Wpf.Common;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Adapters.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Engine.Builders
{
    public class LpBuildingBuilder : ILpBuildingBuilder
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly IRenreRioFolderAdapter _renreRioFolderAdapter;
        private readonly IRenreRioBuildingAdapter _buildingAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IClientBimAdapter _clientBimAdapter;
        private readonly IApplication _application;
        /// <summary>
        /// Metadata holding the category, type and dictionary names that select which workplace
        /// objects each loader builds.
        /// </summary>
        private readonly LpMetadata _lpMetadata;
        private readonly LpDictionaryBuilder _dictBuilder;
        /// <summary>
        /// Known attribute ids used to find, inside a template, the attribute that links a parent
        /// object to its children.
        /// </summary>
        private readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;
        /// <summary>
        /// Cache behind LpBuildingObjectTemplate; it stays null until the property is first read.
        /// </summary>
        private ICyraliaObjectTemplate _lpBuildingObjectTemplate;
        /// <summary>
        /// Key passed to SetSyncId on loaded objects so their sync ids can be compared with the
        /// client model's sync ids. It is read once in the constructor, so a later change on the
        /// client adapter is not seen here.
        /// </summary>
        private string _synchronizationIdKey;
        private ICyraliaObjectTemplate LpBuildingObjectTemplate
        {
            // Builds the building template on first access and returns the cached instance
            // afterwards, so every loader that uses it shares one build.
            get
            {
                if (_lpBuildingObjectTemplate == null)
                    GetLpBuildingObjectTemplate();
                return _lpBuildingObjectTemplate;
            }
        }

        public LpBuildingBuilder(IRenreRioWorkplaceAdapter workplaceAdapter, IRenreRioFolderAdapter renreRioFolderAdapter, IRenreRioBuildingAdapter buildingAdapter, IClientBuildingAdapter clientBuildingAdapter, IClientProjectAdapter clientProjectAdapter, IClientBimAdapter clientBimAdapter, IApplication application)
        {
            _workplaceAdapter = workplaceAdapter;
            _renreRioFolderAdapter = renreRioFolderAdapter;
            _buildingAdapter = buildingAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _clientBimAdapter = clientBimAdapter;
            _application = application;
            // The template builder, metadata and dictionary builder are created here rather than
            // injected, and all of them use the same workplace adapter.
            _templateBuilder = new CyraliaObjectTemplateBuilder(workplaceAdapter);
            _lpMetadata = new LpMetadata();
            _knownIds = new LpMetadata.LpMetadataAttributesKnownIds();
            _dictBuilder = new LpDictionaryBuilder(workplaceAdapter);
            _synchronizationIdKey = _clientBuildingAdapter.SynchronizationIdKey;
        }

        public void LoadBuilding()
        {
            // Lets the user pick a building object limited to the building template's category and
            // type, with system folders hidden. The chosen id is then loaded through the overload
            // below.
            var objectSelector = new ObjectSelector(_workplaceAdapter, _renreRioFolderAdapter, _application, LpBuildingObjectTemplate.ObjectType.CategoryId, "building", LpBuildingObjectTemplate.ObjectType.Id)
            {
                IgnoreSystemFolders = true
            };

            var id = objectSelector.Select();
            LoadBuilding(id);
        }

        /// <summary>
        /// The loaded building replaces CurrentBuilding, and its id is written into the client
        /// model so the client's levels, equipment types and outside equipment point to it.
        /// </summary>
        public void LoadBuilding(long buildingId)
        {
            var lpBuildingObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.BuildingFields.BuildingTypeName);
            var lpBuilding = lpBuildingObjectBuilder.BuildObject<Building>(buildingId);

            // The guard in every other loader rejects a CyraliaObjectId below 1, so setting it
            // from Id here is what marks the building as loaded.
            lpBuilding.CyraliaObjectId = lpBuilding.Id;
            _buildingAdapter.CurrentBuilding = lpBuilding;

            // The client building takes the loaded building's name through its Name known
            // attribute value.
            _clientBuildingAdapter.CurrentBuilding.GetValue(_lpMetadata.AttributesKnownIds.Name).Set(lpBuilding.Name);
            _clientBuildingAdapter.CurrentBuilding.Levels.ForEach(y => y.LpBuildingId = buildingId);
            _clientBuildingAdapter.CurrentBuilding.EquipmentTypes.ForEach(x => x.LpBuildingId = buildingId);
            _clientBuildingAdapter.CurrentBuilding.EquipmentOutside.ForEach(y => y.LpEquipmentInstanceOutsideRoomBuildingId = buildingId);

            // Runs last because it reads CurrentBuilding.BimRef and CyraliaObjectId, which are set
            // above.
            LoadCurrentBimModel();
        }

        /// <summary>
        /// Replaces the building's levels with those reached through the building template's levels
        /// attribute, and links each level to its client counterpart.
        /// </summary>
        public void LoadLevels()
        {
            if (_buildingAdapter.CurrentBuilding == null || _buildingAdapter.CurrentBuilding.CyraliaObjectId < 1)
                throw new ArgumentException($"{_application.Brand.Name} building object is not loaded");

            var lpBuildingObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.BuildingFields.LevelsTypeName);
            var lpBuildingLevelAttribute = LpBuildingObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BuildingLevels);
            var lpLevels = lpBuildingObjectBuilder.BuildObjectsByAttribute<Level>(_buildingAdapter.CurrentBuilding, lpBuildingLevelAttribute.KnownId);

            foreach (var level in lpLevels)
            {
                level.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                level.CyraliaObjectId = level.Id;
                // The sync id must be set before SetCyraliaObjectIdToClientObject, because that
                // lookup is keyed by it.
                level.SetSyncId(_synchronizationIdKey);

                SetCyraliaObjectIdToClientObject(level);
                SetParentObject(level, _buildingAdapter.CurrentBuilding);
            }

            // The list is cleared and refilled, not reassigned, so any code holding the Levels
            // list sees the new levels.
            _buildingAdapter.CurrentBuilding.Levels.Clear();
            _buildingAdapter.CurrentBuilding.Levels.AddRange(lpLevels);
        }

        private void GetLpBuildingObjectTemplate()
        {
            _lpBuildingObjectTemplate = _templateBuilder.Build(_lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.BuildingFields.BuildingTypeName);
        }

        #region Bim models

        public void LoadBuildingModels()
        {
            if (_buildingAdapter.CurrentBuilding == null || _buildingAdapter.CurrentBuilding.CyraliaObjectId < 1)
                throw new ArgumentException($"{_application.Brand.Name} building object is not loaded");

            var lpBimObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BimCategoryName, _lpMetadata.BuildingFields.BimTypeName);
            LoadBimModels(lpBimObjectBuilder);
        }

        /// <summary>
        /// Looks up the building's BIM models attribute and builds the models it references. If the
        /// building template has no such attribute, the method returns without building anything.
        /// </summary>
        private void LoadBimModels(LpObjectBuilder lpBimObjectBuilder)
        {
            var lpBuildingBimAttribute = LpBuildingObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BuildingBimModels);
            if (lpBuildingBimAttribute == null)
                return;

            var lpBimModels = lpBimObjectBuilder.BuildObjectsByAttribute<Bim>(_buildingAdapter.CurrentBuilding, lpBuildingBimAttribute.KnownId);
        }

        /// <summary>
        /// Loads the building's current BIM model through BimRef and links it to the client's
        /// current model and to the project link settings. A missing BimRef or a value below 1
        /// skips all of this. For example, a null BimRef or 0 returns at once, while 42 loads
        /// object 42.
        /// </summary>
        private void LoadCurrentBimModel()
        {
            if (!_buildingAdapter.CurrentBuilding.BimRef.HasValue || _buildingAdapter.CurrentBuilding.BimRef < 1)
                return;

            var lpBimObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BimCategoryName, _lpMetadata.BuildingFields.BimTypeName);
            var currentLpBimModel = lpBimObjectBuilder.BuildObject<Bim>(_buildingAdapter.CurrentBuilding.BimRef.Value);

            currentLpBimModel.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
            currentLpBimModel.CyraliaObjectId = currentLpBimModel.Id;
            currentLpBimModel.SetSyncId(_synchronizationIdKey);

            var clientBim = _clientBimAdapter.CurrentBimModel;

            // With no current client model, the workplace model is still linked by sync id below,
            // and the linked models are still loaded.
            if (clientBim != null)
            {
                clientBim.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                clientBim.SetCyraliaObjectId(currentLpBimModel.Id);
            }

            // The project link is filled only when it has no BIM reference yet. For example, a
            // BimRef of 0 becomes 42 and takes the model's name, while an existing 7 is kept.
            if (currentLpBimModel.CyraliaObjectId > 0 && _clientProjectAdapter.CurrentProject.LinkSettings.BimRef < 1)
            {
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBimReference(currentLpBimModel.CyraliaObjectId);
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBimName(currentLpBimModel.Name);
            }

            SetCyraliaObjectIdToClientObject(currentLpBimModel);
            SetParentObject(currentLpBimModel, _buildingAdapter.CurrentBuilding);
            // Linked models are appended to this model's LinkedModels, and the client model is
            // passed along so each linked model can be matched with the client's linked models.
            LoadLinkedBuildingModels(currentLpBimModel, clientBim);
        }

        /// <summary>
        /// Builds the BIM template on every call and follows its linked models attribute. The
        /// method returns quietly if the template lacks that attribute.
        /// </summary>
        private void LoadLinkedBuildingModels(IBim lpBim, IBim clientBim)
        {
            var lpBimObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BimCategoryName, _lpMetadata.BuildingFields.BimTypeName);
            var lpBimObjectTemplate = _templateBuilder.Build(_lpMetadata.BuildingFields.BimCategoryName, _lpMetadata.BuildingFields.BimTypeName);
            var lpLinkedModelsAttribute = lpBimObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BimLinkedModels);
            if (lpLinkedModelsAttribute == null)
                return;

            var lpLinkedBims = lpBimObjectBuilder.BuildObjectsByAttribute<Bim>(lpBim, lpLinkedModelsAttribute.KnownId);

            foreach (var linkedBim in lpLinkedBims)
            {
                linkedBim.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                linkedBim.CyraliaObjectId = linkedBim.Id;
                linkedBim.SetSyncId(_synchronizationIdKey);

                // Client linked models are matched by sync id. With no client model, or with no
                // match, only the workplace object is updated.
                var linkedClientBim = clientBim?.LinkedModels.FirstOrDefault(x => x.SyncId == linkedBim.SyncId);

                if (linkedClientBim != null)
                {
                    linkedClientBim.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                    linkedClientBim.SetCyraliaObjectId(linkedBim.Id);
                }

                SetCyraliaObjectIdToClientObject(linkedBim);
                SetParentObject(linkedBim, lpBim);
                // Items are added without clearing first, so each call appends to the LinkedModels
                // list the model already has.
                lpBim.LinkedModels.Add(linkedBim);
            }
        }

        /// <summary>
        /// Finds the client element with the same sync id and copies the workplace id and object
        /// type id onto it. An element that is not in SyncIdToBuildingElement is left untouched, so
        /// unmatched objects produce no error.
        /// </summary>
        private void SetCyraliaObjectIdToClientObject(BaseObject cyraliaObject)
        {
            var syncId = cyraliaObject.SyncId;
            IBaseObject clientBuildingObject;
            if (_clientBuildingAdapter.CurrentBuilding.SyncIdToBuildingElement.TryGetValue(syncId, out clientBuildingObject))
            {
                clientBuildingObject.SetCyraliaObjectId(cyraliaObject.Id);
                clientBuildingObject.CyraliaObjectTypeId = cyraliaObject.CyraliaObjectTypeId;
            }
        }

        private void SetParentObject(IBaseObject baseObject, IBaseObject parentObject)
        {
            baseObject.Parent = parentObject;
        }
        #endregion

        #region Rooms

        /// <summary>
        /// Only checks that a building exists, not that it has an id. With no levels loaded it
        /// returns early and leaves every room list as it was.
        /// </summary>
        public void LoadRooms()
        {
            if (_buildingAdapter.CurrentBuilding == null)
                throw new NullReferenceException($"{_application.Brand.Name} Building object is not loaded");

            if (!_buildingAdapter.CurrentBuilding.Levels.Any())
            {
                return;
            }

            var lpLevelTemplate = _templateBuilder.Build(_lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.BuildingFields.LevelsTypeName);
            var roomsAttribute = lpLevelTemplate.GetCyraliaAttributeByKnownId(_knownIds.LevelRooms);

            var roomObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.RoomFields.RoomTypeName);

            foreach (var level in _buildingAdapter.CurrentBuilding.Levels)
            {
                // Rooms are built per level through the level template's rooms attribute. The
                // template and room builder are created once and reused for all levels.
                var rooms = roomObjectBuilder.BuildObjectsByAttribute<Room>(level, roomsAttribute.KnownId);
                foreach (var room in rooms)
                {
                    room.LpBuildingLevelId = level.CyraliaObjectId;
                    room.CyraliaObjectId = room.Id;
                    room.SetSyncId(_knownIds.RoomNumber);

                    SetCyraliaObjectIdToClientObject(room);
                    SetParentObject(room, level);
                    // Runs after SetCyraliaObjectIdToClientObject and adds the level id and the
                    // equipment room ids that the generic link does not set.
                    SetRoomCyraliaObjectIdsToEquipmentInstances(room);
                }

                level.Rooms.Clear();
                level.Rooms.AddRange(rooms);
            }
        }

        /// <summary>
        /// Copies the room's workplace id and level id onto the client room found by sync id, then
        /// points every piece of client equipment in that room at the room. The method returns
        /// early when no element has that sync id or when the element is not a Room.
        /// </summary>
        private void SetRoomCyraliaObjectIdsToEquipmentInstances(Room room)
        {
            IBaseObject clientRoomBase;
            if (!_clientBuildingAdapter.CurrentBuilding.SyncIdToBuildingElement.TryGetValue(room.SyncId, out clientRoomBase))
                return;

            var clientRoom = clientRoomBase as Room;
            if (clientRoom == null)
                return;

            clientRoom.CyraliaObjectId = room.CyraliaObjectId;
            clientRoom.LpBuildingLevelId = room.LpBuildingLevelId;
            foreach (var clientEquipmentInstance in clientRoom.Equipment)
            {
                clientEquipmentInstance.LpRoomId = room.CyraliaObjectId;
            }
        }

        #endregion

        #region Equipment instances

        /// <summary>
        /// Walks every room from GetAllRooms and replaces each room's Equipment with the instances
        /// reached through the room template's equipment attribute. The method returns early when
        /// no rooms are loaded.
        /// </summary>
        public void LoadEquipmentInstancesInRooms()
        {
            if (_buildingAdapter.CurrentBuilding == null)
                throw new NullReferenceException($"{_application.Brand.Name} Building object is not loaded");

            if (!_buildingAdapter.CurrentBuilding.GetAllRooms().Any())
            {
                return;
            }

            var lpRoomTemplate = _templateBuilder.Build(_lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.RoomFields.RoomTypeName);
            var roomEquipmentAttribute = lpRoomTemplate.GetCyraliaAttributeByKnownId(_knownIds.RoomEquipmentInstances);

            var roomObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.EquipmentFields.EquipmentInstanceTypeName);

            foreach (var room in _buildingAdapter.CurrentBuilding.GetAllRooms())
            {
                var equipmentInstances = roomObjectBuilder.BuildObjectsByAttribute<EquipmentInstance>(room, roomEquipmentAttribute.KnownId);
                foreach (var equipmentInstance in equipmentInstances)
                {
                    // Each instance keeps a direct reference to its room as well as the room's
                    // workplace id.
                    equipmentInstance.Room = room;
                    equipmentInstance.LpRoomId = room.CyraliaObjectId;
                    equipmentInstance.SetSyncId(_synchronizationIdKey);

                    SetCyraliaObjectIdToClientObject(equipmentInstance);
                    SetParentObject(equipmentInstance, room);
                }

                room.Equipment.Clear();
                room.Equipment.AddRange(equipmentInstances);
            }
        }

        /// <summary>
        /// Loads equipment that belongs to the building rather than to a room, through the building
        /// template's outside equipment attribute, and replaces EquipmentOutside with the result.
        /// </summary>
        public void LoadEquipmentInstancesOutside()
        {
            if (_buildingAdapter.CurrentBuilding == null || _buildingAdapter.CurrentBuilding.CyraliaObjectId < 1)
                throw new ArgumentException($"{_application.Brand.Name} building object is not loaded");

            var lpBuildingObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.EquipmentFields.EquipmentInstanceTypeName);
            var lpBuildingEquipmentOutsideAttribute = LpBuildingObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BuildingEquipmentInstancesOutside);
            var equipmentInstances = lpBuildingObjectBuilder.BuildObjectsByAttribute<EquipmentInstance>(_buildingAdapter.CurrentBuilding, lpBuildingEquipmentOutsideAttribute.KnownId);

            foreach (var equipmentInstance in equipmentInstances)
            {
                equipmentInstance.LpEquipmentInstanceOutsideRoomBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                equipmentInstance.CyraliaObjectId = equipmentInstance.Id;
                equipmentInstance.SetSyncId(_synchronizationIdKey);

                IBaseObject buildingEquipmentInstanceBase;
                // Beyond the generic link below, a matching client equipment instance also gets
                // the building id that marks it as outside a room. Matches of any other type are
                // skipped.
                if (_clientBuildingAdapter.CurrentBuilding.SyncIdToBuildingElement.TryGetValue(equipmentInstance.SyncId, out buildingEquipmentInstanceBase))
                {
                    var buildingEquipmentInstance = buildingEquipmentInstanceBase as EquipmentInstance;
                    if (buildingEquipmentInstance != null)
                    {
                        buildingEquipmentInstance.LpEquipmentInstanceOutsideRoomBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                    }
                }

                SetCyraliaObjectIdToClientObject(equipmentInstance);
                SetParentObject(equipmentInstance, _buildingAdapter.CurrentBuilding);
            }

            _buildingAdapter.CurrentBuilding.EquipmentOutside.Clear();
            _buildingAdapter.CurrentBuilding.EquipmentOutside.AddRange(equipmentInstances);
        }
        #endregion

        #region RoomGroups

        /// <summary>
        /// Room groups are stamped with the building id and their own id but get no sync id. Client
        /// rooms are linked to them by name instead.
        /// </summary>
        public void LoadRoomGroups()
        {
            if (_buildingAdapter.CurrentBuilding == null || _buildingAdapter.CurrentBuilding.CyraliaObjectId < 1)
                throw new ArgumentException($"{_application.Brand.Name} building object is not loaded");

            var lpBuildingObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.RoomFields.RoomGroupTypeName);
            var lpBuildingRoomGroupAttribute = LpBuildingObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BuildingGroupsOfBuildingElements);
            var roomGroups = lpBuildingObjectBuilder.BuildObjectsByAttribute<RoomGroup>(_buildingAdapter.CurrentBuilding, lpBuildingRoomGroupAttribute.KnownId);

            foreach (var roomGroup in roomGroups)
            {
                roomGroup.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                roomGroup.CyraliaObjectId = roomGroup.Id;
            }

            SetRoomGroupByFunctionInClientBuilding(roomGroups);

            _buildingAdapter.CurrentBuilding.RoomGroups.Clear();
            _buildingAdapter.CurrentBuilding.RoomGroups.AddRange(roomGroups);
        }

        /// <summary>
        /// Maps each group's Name to the group and sets LpGroupFunctionId on every client room
        /// whose Function equals a group name. For example, with groups "Office" id 12 and
        /// "Storage" id 15, a room with Function "Office" gets 12, while "Lab" and null leave the
        /// room unchanged. ToDictionary throws if two groups share a name or if a name is null.
        /// </summary>
        private void SetRoomGroupByFunctionInClientBuilding(List<RoomGroup> roomGroups)
        {
            var roomGroupFunctionToRoomGroup = roomGroups.ToDictionary(x => x.Name, y => y);
            foreach (var room in _clientBuildingAdapter.CurrentBuilding.GetAllRooms())
            {
                if (room.Function == null)
                    continue;

                RoomGroup roomGroup;
                if (roomGroupFunctionToRoomGroup.TryGetValue(room.Function, out roomGroup))
                    room.LpGroupFunctionId = roomGroup.Id;
            }
        }

        #endregion

        #region Equipment types

        /// <summary>
        /// Loads the building's equipment types, links them to client types by sync id, and then
        /// passes the type ids down to the client equipment instances.
        /// </summary>
        public void LoadEquipmentTypes()
        {
            if (_buildingAdapter.CurrentBuilding == null || _buildingAdapter.CurrentBuilding.CyraliaObjectId < 1)
                throw new ArgumentException($"{_application.Brand.Name} building object is not loaded");

            var lpBuildingObjectBuilder = new LpObjectBuilder(_workplaceAdapter, _lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.EquipmentFields.EquipmentTypeTypeName);
            var lpBuildingEquipmentTypesAttribute = LpBuildingObjectTemplate.GetCyraliaAttributeByKnownId(_knownIds.BuildingEquipmentTypes);
            var equipmentTypes = lpBuildingObjectBuilder.BuildObjectsByAttribute<EquipmentType>(_buildingAdapter.CurrentBuilding, lpBuildingEquipmentTypesAttribute.KnownId);

            foreach (var equipmentType in equipmentTypes)
            {
                equipmentType.LpBuildingId = _buildingAdapter.CurrentBuilding.CyraliaObjectId;
                equipmentType.CyraliaObjectId = equipmentType.Id;
                equipmentType.SetSyncId(_synchronizationIdKey);

                SetCyraliaObjectIdToClientObject(equipmentType);
                SetParentObject(equipmentType, _buildingAdapter.CurrentBuilding);
            }

            // Must follow the loop above, because it reads the CyraliaObjectId that
            // SetCyraliaObjectIdToClientObject has just written onto the client equipment types.
            SetEquipmentTypeIdsInClientBuilding();

            _buildingAdapter.CurrentBuilding.EquipmentTypes.Clear();
            _buildingAdapter.CurrentBuilding.EquipmentTypes.AddRange(equipmentTypes);
        }

        /// <summary>
        /// Visits every element of the client model and copies the workplace id of each equipment
        /// instance's type into LpEquipmentTypeId. Elements that are not equipment instances are
        /// skipped. Each instance is read through its EquipmentType, so that reference must be set.
        /// </summary>
        private void SetEquipmentTypeIdsInClientBuilding()
        {
            foreach (var syncIdToBuildingElement in _clientBuildingAdapter.CurrentBuilding.SyncIdToBuildingElement)
            {
                var clientEquipmentInstance = syncIdToBuildingElement.Value as EquipmentInstance;
                if (clientEquipmentInstance != null)
                    clientEquipmentInstance.LpEquipmentTypeId = clientEquipmentInstance.EquipmentType.CyraliaObjectId;
            }
        }

        #endregion

        #region Dictionaries

        /// <summary>
        /// Replaces the building's specializations with the entries of the dictionary named in the
        /// metadata. There is no loaded-building guard here, so CurrentBuilding must already be
        /// set.
        /// </summary>
        public void LoadSpecializations()
        {
            _buildingAdapter.CurrentBuilding.Specializations = _dictBuilder.Build<Specialization>(_lpMetadata.BuildingFields.SpecializationDictionaryName);
        }

        /// <summary>
        /// Works like LoadSpecializations, but replaces the building's manufacturers from the
        /// manufacturer dictionary.
        /// </summary>
        public void LoadManufacturers()
        {
            _buildingAdapter.CurrentBuilding.Manufacturers = _dictBuilder.Build<Manufacturer>(_lpMetadata.BuildingFields.ManufacturerDictionaryName);
        }

                #endregion
    }
}
