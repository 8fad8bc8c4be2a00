/*
 * Makes sure each level of the client's current building has a RenreRio object. A level whose sync
 * id is already a key of the current RenreRio building's element map takes that element's object
 * id. Any other level is created from a template for the building category's levels type, and an
 * info message is added for it. Levels flagged as sharing their sync id with others are skipped,
 * so their object id stays as it was.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateLevelsCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly ICyraliaObjectTemplateBuilder _templateBuilder;
        private readonly ICyraliaObjectCreator _creator;

        /// <summary>
        /// The current RenreRio building is required because Start reads its
        /// SyncIdToBuildingElement map.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _renreRioBuildingAdapter.CurrentBuilding != null;

        public CreateLevelsCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter renreRioBuildingAdapter, ICyraliaObjectTemplateBuilder templateBuilder, ICyraliaObjectCreator creator)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _templateBuilder = templateBuilder;
            _creator = creator;
            DisplayName = "Create levels";
        }

        protected override void Start()
        {
            var lpBuilding = _renreRioBuildingAdapter.CurrentBuilding;
            // One template is built per run and serves every level created in the loop.
            var template = _templateBuilder.Build(_lpMetadata.BuildingFields.BuildingCategoryName, _lpMetadata.BuildingFields.LevelsTypeName);

            foreach (var level in _clientBuildingAdapter.CurrentBuilding.Levels)
            {
                // Flagged levels get no id copied and nothing created.
                if (level.HasDuplicatesWithSameSyncId) continue;

                // Matching is by sync id. For example, a level whose sync id is already in the map
                // takes over the existing object id, and no message is added for it.
                if (lpBuilding.SyncIdToBuildingElement.TryGetValue(level.SyncId, out var existingLevel))
                {
                    level.CyraliaObjectId = existingLevel.CyraliaObjectId;
                    continue;
                }

                // The returned id is stored on the level, which links it to the new object.
                level.CyraliaObjectId = _creator.Create(template, level);
                Messages.Add(new SyncMessage("Level is created", level.Name, SyncMessageLevel.Info));
            }
        }
    }
}
