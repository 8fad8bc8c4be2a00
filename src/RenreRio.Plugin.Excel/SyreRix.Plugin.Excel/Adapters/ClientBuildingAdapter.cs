/*
 * Plain holder for the building the sync works on, with its name and the keys used to identify it.
 */
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace SyreRix.Plugin.Excel.Adapters
{
    public class ClientBuildingAdapter : IClientBuildingAdapter
    {
        public string SynchronizationIdKey { get; set; }
        public string IdKey { get; set; }
        public Building CurrentBuilding { get; set; }
        public string Name { get; set; }
    }
}
