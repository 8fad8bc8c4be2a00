/*
 * Models an object version response. The outer class maps its JSON keys metadata and object
 * explicitly. The version object carries flags, a state and a values block, and the values block
 * nests the object type, parent model, linked items and files. Properties typed as object accept
 * whatever value shape arrives, including null.
 */
using System.Runtime.Serialization;
using RenreRio.Sync.Model;

namespace RenreRio.Sync.Adapters.Dto
{
    /// <summary>
    /// Because the class has DataContract, only members marked DataMember are mapped, and they use
    /// the names given there rather than the property names.
    /// </summary>
    [DataContract]
    public class LpBimVersionDto
    {
        [DataMember(Name = "metadata")]
        public LpMetadata[] Metadata { get; set; }

        [DataMember(Name = "object")]
        public LpBimVersionObject BimVersionObject { get; set; }
    }

    /// <summary>
    /// Has no DataContract, so every public property is mapped by its own name.
    /// </summary>
    public class LpBimVersionObject
    {
        public int id { get; set; }
        public string uniqueId { get; set; }
        public string objectUrl { get; set; }
        public bool isObject { get; set; }
        public BimVersionValues values { get; set; }
        public bool isClosed { get; set; }
        public bool isUnread { get; set; }
        public bool isMarked { get; set; }
        public bool CanRead { get; set; }
        public bool CanEdit { get; set; }
        public bool canChangeType { get; set; }
        public bool CanDelete { get; set; }
        public bool CanUnread { get; set; }
        public bool isEditable { get; set; }
        public int state { get; set; }
    }

    public class BimVersionValues
    {
        /// <summary>
        /// Reuses LpObjectTypeDto, so the nested type object maps onto that class's properties.
        /// </summary>
        public LpObjectTypeDto type { get; set; }
        public string lastModifiedDate { get; set; }
        public object closeDate { get; set; }
        public string name { get; set; }
        public int bimVersionNum { get; set; }
        public Parentmodel parentModel { get; set; }
        public int id { get; set; }
        public object[] linkedDocuments { get; set; }
        public object[] linkedTasks { get; set; }
        public LpFileDto[] files { get; set; }
    }

    /// <summary>
    /// Has the same fields as LpBimRefDto plus a hex color.
    /// </summary>
    public class Parentmodel
    {
        public int id { get; set; }
        public string text { get; set; }
        public string iconCssClass { get; set; }
        public string urlPart { get; set; }
        public int categoryId { get; set; }
        public bool isClosed { get; set; }
        public string colorHex { get; set; }
    }

    public class LpDictionaryDto
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class LpFileDto//модель old lp
    {
        public int id { get; set; }
        public object fileId { get; set; }
        public string name { get; set; }
        public string fileName { get; set; }
        public int revision { get; set; }
        public string size { get; set; }
        public object author { get; set; }
        public object authorFrom { get; set; }
        public object creationDate { get; set; }
        public bool isFinal { get; set; }
        public bool isInStorage { get; set; }
    }
}
