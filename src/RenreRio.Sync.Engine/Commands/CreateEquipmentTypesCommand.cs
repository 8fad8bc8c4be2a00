/*
 * Queues creation operations for client equipment types missing on the workplace and links the
 * ones already there. Each type's name field is first overwritten with its equipment name, and the
 * workplace building id is stored on it. A type whose sync id is found on the workplace building
 * takes that element's CyraliaObjectId, which CreateEquipmentInstancesCommand later copies onto
 * instances as the type id. Every other type gets a CreateEquipmentTypeOperation, and a null or
 * empty type list throws instead of warning.
 */
using System;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using ClientModel = RenreRio.Sync.Model;
using LpSyncAdapters = RenreRio.Sync.Adapters;
using CAdapters = RenreRio.Sync.Model.Adapters;
using Message = RenreRio.Sync.Model.SyncMessage;
using RenreRio.Plugin.Sdk.Abstract.Builders;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateEquipmentTypesCommand : BaseSyncOperation
    {
        private readonly Model.Adapters.IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly Model.IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly LpSyncAdapters.CyraliaObjectCreator _equipmentTypeCreator;
        /// <summary>
        /// Metadata is read once in the constructor, so the workplace adapter must already provide
        /// it when the command is built.
        /// </summary>
        private readonly Model.LpMetadata _metadata;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter?.CurrentProject?.LinkSettings != null && _renreRioBuildingAdapter?.CurrentBuilding != null;

        public CreateEquipmentTypesCommand(
            IClientProjectAdapter clientProjectAdapter,
            Model.Adapters.IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientBuildingAdapter clientBuildingAdapter,
            Model.IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ICyraliaObjectTemplateBuilder templateBuilder)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _templateBuilder = templateBuilder;
            _clientProjectAdapter = clientProjectAdapter;

            _metadata = _workplaceAdapter.RenreRioMetadata;

            _equipmentTypeCreator = new LpSyncAdapters.CyraliaObjectCreator(workplaceAdapter, clientProjectAdapter);

            DisplayName = "Create equipment instance objects on workplace";
        }

        protected override void Start()
        {
            // A null or empty type list stops the command with an exception.
            var firstEquipmentType = _clientBuildingAdapter.CurrentBuilding.EquipmentTypes?.FirstOrDefault();
            if (firstEquipmentType == null) throw new Exception("There are no equipment types in the client project");

            var lpBuilding = _renreRioBuildingAdapter.CurrentBuilding;
            var syncKey = _clientBuildingAdapter.SynchronizationIdKey;
            // One template, built from the category and type-type names, serves every queued type.
            var equipmentTemplate = _templateBuilder.Build(_metadata.EquipmentFields.EquipmentCategoryName, _metadata.EquipmentFields.EquipmentTypeTypeName);

            foreach (var equipmentType in _clientBuildingAdapter.CurrentBuilding.EquipmentTypes)
            {
                // Overwrites Name with the EquipmentName string before the lookup and before
                // queueing, so the name is set whichever branch follows.
                equipmentType.GetValue(_metadata.AttributesKnownIds.Name).Set(equipmentType.GetValue(_metadata.AttributesKnownIds.EquipmentName).ValueAsString());
                // Stores the workplace building's Id, not its CyraliaObjectId.
                equipmentType.LpBuildingId = lpBuilding.Id;

                var searchinId = equipmentType.GetValue(syncKey).ValueAsString();
                // A type already on the workplace adopts the existing element's id instead of
                // getting a creation operation.
                if (lpBuilding.SyncIdToBuildingElement.TryGetValue(searchinId, out IBaseObject element))
                {
                    var messageInfo = $"Name: {element.Name}, Client application object id: {element.GetValue(_clientBuildingAdapter.IdKey).ValueAsString()}, {_application.Brand.Name} object Id: {element.CyraliaObjectId}";
                    Messages.Add(new Message($"Equipment type already exists on {_application.Brand.Name} workplace", messageInfo, RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));
                    equipmentType.CyraliaObjectId = element.CyraliaObjectId;
                }
                else
                    SyncOperations.Add(new CreateEquipmentTypeOperation(_clientProjectAdapter, _equipmentTypeCreator, equipmentTemplate, equipmentType));
            }

            // Both summary messages are added once, after every type has been checked.
            Messages.Add(new Message($"Check already exists equipment types on {_application.Brand.Name} workplace is completed", "", RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));
            Messages.Add(new Message("Equipment types operations queue is created", "", RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));
        }
    }
}
