/*
 * Loads equipment types through the shared builder in a single call. The display name is fixed and
 * carries no brand name.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpEquipmentTypesOperation : BaseSyncOperation
    {
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpEquipmentTypesOperation(ILpBuildingBuilder lpBuildingBuilder)
        {
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load equipment types operation";
        }

        protected override void Start()
        {
            _lpBuildingBuilder.LoadEquipmentTypes();
        }
    }
}
