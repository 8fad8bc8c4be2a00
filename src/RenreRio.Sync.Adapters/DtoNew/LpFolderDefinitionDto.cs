/*
 * Plain data shapes describing a folder definition, including the object types attached to it with
 * their own sort weights.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class LpFolderDefinitionDto
    {
        public string viewTypeId { get; set; }
        public bool countObjects { get; set; }
        public bool isOwner { get; set; }
        /// <summary>
        /// Each entry has its own id apart from objectTypeId, so the two numbers should not be used
        /// in place of each other.
        /// </summary>
        public FolderObjectTypeDto[] objectTypes { get; set; }
        public int id { get; set; }
        public int companyId { get; set; }
        public string name { get; set; }
        /// <summary>
        /// A separate integer type reference, distinct from the entries in objectTypes.
        /// </summary>
        public int menuObjectTypeId { get; set; }
        public bool isSystem { get; set; }
        public bool isTemplate { get; set; }
        public bool isAbstract { get; set; }
        public int sortWeight { get; set; }
    }

    public class FolderObjectTypeDto
    {
        public int id { get; set; }
        public int objectTypeId { get; set; }
        public int sortWeight { get; set; }
    }

}
