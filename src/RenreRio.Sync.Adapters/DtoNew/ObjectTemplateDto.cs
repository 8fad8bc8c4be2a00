/*
 * Plain data shapes for an object template: a type id and its attribute definitions, with relation
 * values and pick lists as nested types. The same relation and list types are also used by
 * CyraliaObjectAttributeDto.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class ObjectTemplateDto
    {
        public int objectTypeId { get; set; }
        public AttributeDto[] attributes { get; set; }
    }


    public class AttributeDto
    {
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
        public string editorNullHint { get; set; }
        /// <summary>
        /// Stored as a string regardless of valueTypeId.
        /// </summary>
        public string value { get; set; }
        public ValuelistDto valueList { get; set; }
    }

    public class RelationvalueDto
    {
        public string relatedTypeId { get; set; }
        /// <summary>
        /// Multiplicity is a plain integer and nothing here checks its range.
        /// </summary>
        public int multiplicity { get; set; }
        /// <summary>
        /// Related objects are referred to only by id.
        /// </summary>
        public ValueDto[] values { get; set; }
        public int objectTypeId { get; set; }
        public bool isAnySubTypeAvailable { get; set; }
    }

    public class ValueDto
    {
        public int id { get; set; }
    }

    public class ValuelistDto
    {
        public int id { get; set; }
        /// <summary>
        /// A list of choices, each pairing a display name with a value string.
        /// </summary>
        public ValueFromListDto[] values { get; set; }
    }

    public class ValueFromListDto
    {
        public string name { get; set; }
        public string value { get; set; }
    }
}
