/*
 * Loads rooms through the shared builder in a single call. The operation keeps no state beyond the
 * builder and sets a display name that includes the brand name.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpBuildingRoomsOperation : BaseSyncOperation
    {
        private readonly ILpBuildingBuilder _lpBuildingBuilder;

        public LoadLpBuildingRoomsOperation(ILpBuildingBuilder lpBuildingBuilder)
        {
            _lpBuildingBuilder = lpBuildingBuilder;
            DisplayName = "Load rooms from " + _application.Brand.Name;
        }

        protected override void Start()
        {
            _lpBuildingBuilder.LoadRooms();
        }
    }
}
