/*
 * Joins the building and client adapter contracts and adds two settable string keys.
 */
namespace RenreRio.Sync.Model.Adapters
{
    public interface IClientBuildingAdapter : IBuildingAdapter,IClientAdapter {
       
        string SynchronizationIdKey { get; set; }
        string IdKey { get; set; }
    }
}
