/*
 * Has exactly the same properties as LpBimToolbarItemDto: object type and category ids, display
 * texts, hint, icon and a create-button flag.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class LpBindedObjectTypeDto
    {
        public int objectTypeId { get; set; }
        public int categoryId { get; set; }
        public string text { get; set; }
        public string fullName { get; set; }
        public string bimItegrationHint { get; set; }
        public string bimItegrationIcon { get; set; }
        public bool showBimIntegrationCreateBtn { get; set; }
    }
}
