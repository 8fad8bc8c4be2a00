/*
 * Exposes a source's read-only name and its replaceable current Building.
 */
namespace RenreRio.Sync.Model.Adapters
{
    public interface IBuildingAdapter
    {
        Building CurrentBuilding { get; set; }
        string Name { get; }
    }
}
