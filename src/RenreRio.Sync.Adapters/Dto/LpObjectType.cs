/*
 * Describes an object type as a node in a tree: items holds nested child types of the same class.
 * The id is a string here, unlike the integer id of LpObjectTypeDto.
 */
namespace RenreRio.Sync.Adapters.Dto
{
    public class LpObjectType
    {
        public string id { get; set; }
        public string text { get; set; }
        public string name { get; set; }
        public string fullName { get; set; }
        public float sortWeight { get; set; }
        public bool isAbstract { get; set; }
        public bool isCategory { get; set; }
        public bool canExistOnlyAsPartOfOtherObject { get; set; }
        public bool isCreatable { get; set; }
        public bool isBimIntegrated { get; set; }
        public object rootType { get; set; }
        public bool hasSubTypes { get; set; }
        public int counterValue { get; set; }
        public LpObjectType[] items { get; set; }
        public int categoryId { get; set; }
    }
}
