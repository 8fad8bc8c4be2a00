/*
 * Queues one creation operation for each client equipment instance not yet on the workplace,
 * covering instances in rooms and instances outside any room. Start copies the workplace ids of
 * the already synced room, equipment type and building onto each instance. It skips instances
 * flagged as having sync-id duplicates and those whose sync id is already found on the workplace
 * building. A missing room link stops the whole command with an exception, and operations queued
 * before the throw stay in SyncOperations. EquipmentIsExistsOnWorkplace relies on _lpBuilding and
 * _syncKey, which Start sets first.
 */
using System;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using WAdapters = RenreRio.Sync.Adapters;
using CAdapters = RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateEquipmentInstancesCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly Model.IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        /// <summary>
        /// One creator is built in the constructor and shared by every queued creation operation.
        /// </summary>
        private readonly WAdapters.CyraliaObjectCreator _equipmentInstanceCreator;
        private Building _lpBuilding;
        private string _syncKey;

        /// <summary>
        /// Available only when signed in, the project has link settings and a workplace building is
        /// loaded; the null-conditionals make a missing adapter or project count as unavailable.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter?.CurrentProject?.LinkSettings != null && _renreRioBuildingAdapter?.CurrentBuilding != null;

        public CreateEquipmentInstancesCommand(IClientProjectAdapter clientProjectAdapter, CAdapters.IRenreRioWorkplaceAdapter workplaceAdapter, IClientBuildingAdapter clientBuildingAdapter, Model.IRenreRioBuildingAdapter renreRioBuildingAdapter, ICyraliaObjectTemplateBuilder templateBuilder)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _templateBuilder = templateBuilder;
            _clientProjectAdapter = clientProjectAdapter;
            _equipmentInstanceCreator = new WAdapters.CyraliaObjectCreator(workplaceAdapter, _clientProjectAdapter);

            DisplayName = "Create equipment instance objects on workplace";
        }

        protected override void Start()
        {
            var equipmentInstances = _clientBuildingAdapter.CurrentBuilding.GetAllEquipmentInstancesInRooms();
            _lpBuilding = _renreRioBuildingAdapter.CurrentBuilding;
            _syncKey = _clientBuildingAdapter.SynchronizationIdKey;
            var metadata = _workplaceAdapter.RenreRioMetadata;
            // One template, built from the metadata's category and instance type names, serves
            // every instance.
            ICyraliaObjectTemplate equipmentTemplate = _templateBuilder.Build(metadata.EquipmentFields.EquipmentCategoryName, metadata.EquipmentFields.EquipmentInstanceTypeName);
            // A null or empty in-room list only adds a warning; equipment outside rooms is still
            // processed below.
            if (equipmentInstances?.FirstOrDefault() == null)
                Messages.Add(new SyncMessage("There are no equipment instances in rooms in the client project", string.Empty, RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Warning));
            else
            {
                foreach (var instance in equipmentInstances)
                {
                    // Instances flagged as sharing their sync id with others are skipped without a
                    // message.
                    if (instance.HasDuplicatesWithSameSyncId) continue;
                    if (instance.Room == null)
                        throw new NullReferenceException(
                            $"Room object is null. Equipment instance name: {instance.Name}, " +
                            $"client id: {instance.Id}");
                    // The room must have a workplace id of at least 1, so rooms have to exist on
                    // the workplace before their equipment; otherwise the command throws.
                    if (instance.Room.CyraliaObjectId < 1)
                        throw new ArgumentException(
                            $"Room object is not found on workplace. Room instance name: {instance.Room.Name}, " +
                            $"client id: {instance.Room.Id}");

                    // The type and room workplace ids are stored on the instance so they travel
                    // with it into the queued operation.
                    instance.LpEquipmentTypeId = instance.EquipmentType.CyraliaObjectId;
                    instance.LpRoomId = instance.Room.CyraliaObjectId;

                    // An instance found on the workplace gets only an info message from the helper
                    // and no operation.
                    if(EquipmentIsExistsOnWorkplace(instance)) continue;

                    SyncOperations.Add(new CreateEquipmentInstanceOperation(_clientProjectAdapter,_equipmentInstanceCreator, equipmentTemplate, instance));
                }
            }

            // Each outside instance gets a warning, and the workplace building id is stored on it
            // in place of a room id.
            foreach (var instance in _clientBuildingAdapter.CurrentBuilding.EquipmentOutside)
            {
                if (instance.HasDuplicatesWithSameSyncId) continue;
                Messages.Add(new SyncMessage("Equipment is outside of any room", $"Name: {instance.Name}, Id: {instance.UniqueId}", RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Warning));
                instance.LpEquipmentTypeId = instance.EquipmentType.CyraliaObjectId;
                instance.LpEquipmentInstanceOutsideRoomBuildingId = _renreRioBuildingAdapter.CurrentBuilding.CyraliaObjectId;
                if (EquipmentIsExistsOnWorkplace(instance)) continue;
                SyncOperations.Add(new CreateEquipmentInstanceOperation(_clientProjectAdapter,_equipmentInstanceCreator, equipmentTemplate, instance));
            }

            Messages.Add(new SyncMessage("Equipment instances operations queue is created", "", RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));
        }

        private bool EquipmentIsExistsOnWorkplace(EquipmentInstance equipmentInstance)
        {
            // The lookup key is the instance's value under the client sync-id key, as a string; a
            // hit in SyncIdToBuildingElement means the element already exists on the workplace.
            var equipmentSynchronizationId = equipmentInstance.GetValue(_syncKey).ValueAsString();
            if (_lpBuilding.SyncIdToBuildingElement.TryGetValue(equipmentSynchronizationId,
                out IBaseObject equipmentBuildingElement))
            {
                // The message shows the element's name, its client id and its workplace object id.
                var messageInfo = "Name: " + equipmentBuildingElement.Name + ", Client application object id: " +
                                  equipmentBuildingElement.GetValue(_clientBuildingAdapter.IdKey).ValueAsString() + ", " +
                                  $"{_application.Brand.Name} object Id: {equipmentBuildingElement.CyraliaObjectId}";

                Messages.Add(new SyncMessage($"Equipment instance already exists on {_application.Brand.Name} workplace", messageInfo, RenreRio.Plugin.Sdk.Abstract.SyncMessageLevel.Info));

                return true;
            }

            return false;
        }
    }
}
