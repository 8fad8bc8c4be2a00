/*
 * Plain data shape giving a model's readiness and error flags, two object ids, an engine code and
 * a format string.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class LpBimInfoDto
    {
        public bool isReady { get; set; }
        public bool hasErrors { get; set; }
        public int cyraliaObjectId { get; set; }
        /// <summary>
        /// A second object id, kept apart from cyraliaObjectId above.
        /// </summary>
        public int activeVersionCyraliaObjectId { get; set; }
        public int engineType { get; set; }
        public string modelOriginFormat { get; set; }
    }
}
