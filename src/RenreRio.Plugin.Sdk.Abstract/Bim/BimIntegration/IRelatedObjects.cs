/*
 * Contract exposing an array of long ids of related objects.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    public interface IRelatedObjects
    {
        long[] RelatedObjectsIds { get; set; }
    }
}
