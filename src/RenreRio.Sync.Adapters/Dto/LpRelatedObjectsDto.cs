/*
 * Describes a model's readiness and error flags, object ids, origin format, engine type, outer id,
 * and the selected element ids as longs.
 */
namespace RenreRio.Sync.Adapters.Dto {
    public class LpRelatedObjectsDto
    {
        public bool isReady { get; set; }
        public bool hasErrors { get; set; }
        public int cyraliaObjectId { get; set; }
        public int activeVersionCyraliaObjectId { get; set; }
        public string originFormat { get; set; }
        public int engineType { get; set; }
        public string outerId { get; set; }
        public long[] selectedElementIds { get; set; }
    }
}
