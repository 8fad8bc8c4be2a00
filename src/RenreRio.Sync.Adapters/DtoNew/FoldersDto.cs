/*
 * Plain data shapes for a folder tree: a wrapper holding an array of folders, each of which can
 * hold child folders of the same type.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class FoldersDto
    {
        public FolderDto[] data { get; set; }
    }

    public class FolderDto
    {
        public int id { get; set; }
        /// <summary>
        /// Not nullable, so a folder without a parent still carries a number, which is 0 if it is
        /// never assigned.
        /// </summary>
        public int parentId { get; set; }
        public string name { get; set; }
        public bool isSystem { get; set; }
        public bool isTemplate { get; set; }
        public bool isAbstract { get; set; }
        public bool isVirtual { get; set; }
        public bool hasGrouping { get; set; }
        public bool isOwner { get; set; }
        public int sortWeight { get; set; }
        public bool countObjects { get; set; }
        public string viewTypeId { get; set; }
        /// <summary>
        /// Recursive: any code that walks the tree must descend through this array and handle a
        /// null value.
        /// </summary>
        public FolderDto[] children { get; set; }
    }

}
