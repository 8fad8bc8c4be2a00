/*
 * View model contract: refresh visible items and toggle whether buildings can be synced.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Comparison
{
    public interface ICompareViewModel
    {
        void UpdateVisibleItems();
        bool CanSyncBuildings { get; set; }
    }
}
