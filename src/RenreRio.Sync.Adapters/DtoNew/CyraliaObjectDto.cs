/*
 * Plain data shapes for one stored object: its ids, name, flags, attribute list and a timestamp,
 * plus a minimal id-and-timestamp pair. Relation and list values reuse the RelationvalueDto and
 * ValuelistDto types declared alongside the template shapes in the same namespace, so a change to
 * those types affects both object and template attributes.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class CyraliaObjectDto
    {
        public int id { get; set; }
        public int objectTypeId { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Dates are kept as raw strings and nothing here parses or validates them.
        /// </summary>
        public string dateCreated { get; set; }
        public string dateModified { get; set; }
        public bool isClosing { get; set; }
        public bool isFavorite { get; set; }
        public bool isModified { get; set; }
        public bool isDebug { get; set; }
        public string actions { get; set; }
        /// <summary>
        /// Stays null until assigned; read its entries through this array rather than separate
        /// fields.
        /// </summary>
        public CyraliaObjectAttributeDto[] attributes { get; set; }
        public bool canEdit { get; set; }
        public string iconClass { get; set; }
        public string url { get; set; }
        public long timestamp { get; set; }

    }

    public class CyraliaObjectAttributeDto
    {
        public bool hideIfNull { get; set; }
        public bool showOnGeneralPage { get; set; }
        public bool showContentOnSeparatePage { get; set; }
        public bool isCalculated { get; set; }
        public bool wrapFieldOnNewRow { get; set; }
        public int id { get; set; }
        public string knownId { get; set; }
        public string name { get; set; }
        public bool isSystem { get; set; }
        public RelationvalueDto relationValue { get; set; }
        public string attributeTypeId { get; set; }
        public string valueTypeId { get; set; }
        public string relationTypeId { get; set; }
        public bool isRequired { get; set; }
        public bool isEditable { get; set; }
        /// <summary>
        /// The value is a string whatever valueTypeId says, so any conversion to a number, date or
        /// flag happens elsewhere.
        /// </summary>
        public string value { get; set; }
        public string description { get; set; }
        public string editorNullHint { get; set; }
        public ValuelistDto valueList { get; set; }
    }

    /// <summary>
    /// Lighter form that carries only the id and timestamp.
    /// </summary>
    public class CyraliaObjectTimeStampDto
    {
        public int id { get; set; }
        /// <summary>
        /// Nullable here, unlike the full object's timestamp, so a missing timestamp stays null
        /// instead of reading as 0.
        /// </summary>
        public long? timestamp { get; set; }
    }
}
