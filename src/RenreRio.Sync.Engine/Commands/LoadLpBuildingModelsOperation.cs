/*
 * Loads building models through the shared builder in a single call. The operation adds nothing
 * beyond that call and a display name that includes the brand name.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpBuildingModelsOperation : BaseSyncOperation
    {
        private readonly ILpBuildingBuilder _builder;

        public LoadLpBuildingModelsOperation(ILpBuildingBuilder builder)
        {
            _builder = builder;
            DisplayName = "Load building models from " + _application.Brand.Name;
        }

        protected override void Start()
        {
            _builder.LoadBuildingModels();
        }
    }
}
