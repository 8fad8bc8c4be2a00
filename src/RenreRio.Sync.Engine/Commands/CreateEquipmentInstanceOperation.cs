/*
 * Creates one equipment instance from a template through the object creator and writes the
 * returned object id back onto the model instance. It then records a task relation between that id
 * and the instance's UniqueId in the current client project's link settings. Start reads
 * CurrentProject without a null check.
 */
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateEquipmentInstanceOperation : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly CyraliaObjectCreator _equipmentInstanceCreator;
        private readonly ICyraliaObjectTemplate _equipmentObjectTemplate;
        private readonly Model.EquipmentInstance _equipmentInstance;

        public CreateEquipmentInstanceOperation(
            IClientProjectAdapter clientProjectAdapter,
            CyraliaObjectCreator equipmentInstanceCreator,
            ICyraliaObjectTemplate equipmentObjectTemplate,
            Model.EquipmentInstance equipmentInstance)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _equipmentInstanceCreator = equipmentInstanceCreator;
            _equipmentObjectTemplate = equipmentObjectTemplate;
            _equipmentInstance = equipmentInstance;
            DisplayName = "Create equipment instance";
        }

        protected override void Start()
        {
            // The id is stored on the model before the relation is set, so the model and the link
            // settings hold the same id.
            var equipmentId = _equipmentInstanceCreator.Create(_equipmentObjectTemplate, _equipmentInstance, true, false);
            _equipmentInstance.CyraliaObjectId = equipmentId;

            // UniqueId is passed as both of the last two arguments.
            _clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.SetTaskRelation(equipmentId, _equipmentInstance.UniqueId, _equipmentInstance.UniqueId);
        }
    }
}
