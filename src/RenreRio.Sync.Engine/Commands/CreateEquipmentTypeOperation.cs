/*
 * Creates one equipment type from a template through the object creator and stores the returned
 * object id on the model type. It then links that id to the type's UniqueId in the current client
 * project's task relations, reading CurrentProject without a null check.
 */
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateEquipmentTypeOperation : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly Model.EquipmentType _equipmentType;
        private readonly CyraliaObjectCreator _equipmentCreator;
        private readonly ICyraliaObjectTemplate _equipmentTypeObjectTemplate;

        public CreateEquipmentTypeOperation(
            IClientProjectAdapter clientProjectAdapter,
            CyraliaObjectCreator equipmentCreator,
            ICyraliaObjectTemplate equipmentTypeObjectTemplate,
            Model.EquipmentType equipmentType)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _equipmentType = equipmentType;
            _equipmentCreator = equipmentCreator;
            _equipmentTypeObjectTemplate = equipmentTypeObjectTemplate;
            DisplayName = "Create equipment type";
        }

        protected override void Start()
        {
            // Create gets false as its third argument here, where the equipment instance operation
            // passes true.
            var equipmentId = _equipmentCreator.Create(_equipmentTypeObjectTemplate, _equipmentType, false, false);
            _equipmentType.CyraliaObjectId = equipmentId;

            // UniqueId is passed as both of the last two arguments.
            _clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.SetTaskRelation(equipmentId, _equipmentType.UniqueId, _equipmentType.UniqueId);
        }
    }
}
