/*
 * Loads room groups through the shared builder in a single call. The display name includes the
 * brand name read at construction.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpRoomGroupsOperation : BaseSyncOperation
    {
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpRoomGroupsOperation(ILpBuildingBuilder lpBuildingBuilder)
        {
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load room groups from " + _application.Brand.Name;
        }

        protected override void Start()
        {
            _lpBuildingBuilder.LoadRoomGroups();
        }
    }
}
