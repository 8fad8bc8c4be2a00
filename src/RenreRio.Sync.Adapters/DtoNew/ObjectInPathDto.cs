/*
 * Plain data shapes for a paged list of objects, each carrying only an id, a type id, a name, a
 * few flags and an actions string.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class ObjectsInPathDto
    {
        public Paging paging { get; set; }
        public int total { get; set; }
        public ObjectInPathDto[] data { get; set; }
    }

    /// <summary>
    /// Holds a subset of the fields found in CyraliaObjectDto, with no attributes or timestamp.
    /// </summary>
    public class ObjectInPathDto
    {
        public int id { get; set; }
        public int objectTypeId { get; set; }
        public string name { get; set; }
        public bool isClosing { get; set; }
        public bool isFavorite { get; set; }
        public bool isModified { get; set; }
        public bool isDebug { get; set; }
        public bool canEdit { get; set; }
        public string actions { get; set; }
    }

}
