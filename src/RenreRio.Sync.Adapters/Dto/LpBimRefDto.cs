/*
 * Carries a link-style reference to an object: id, display text, icon class, URL part and
 * category.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class LpBimRefDto
    {
        public int id { get; set; }
        public string text { get; set; }
        public string iconCssClass { get; set; }
        public string urlPart { get; set; }
        public int categoryId { get; set; }
        public bool isClosed { get; set; }
    }
}
