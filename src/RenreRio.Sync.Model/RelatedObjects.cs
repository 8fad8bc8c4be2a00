/*
 * Sealed plain holder for an array of related object ids.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;

namespace RenreRio.Sync.Model
{
    public sealed class RelatedObjects : IRelatedObjects
    {
        public long[] RelatedObjectsIds { get; set; }
    }
}
