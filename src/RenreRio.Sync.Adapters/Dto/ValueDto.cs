/*
 * Pairs a string id with a string value.
 */
namespace RenreRio.Sync.Adapters.Dto {
    public class ValueDto
    {
        public string id { get; set; }
        public string value { get; set; }
    }
}
