/*
 * Wraps an array of attribute definitions, each with flags, a name, numeric data and relation type
 * codes, and optional relation fields.
 */
using System;

namespace RenreRio.Sync.Adapters.Dto
{
    public class ObjectAttributeDefinitions
    {
        public Attribute[] attributes { get; set; }
    }

    /// <summary>
    /// Inside this namespace the name Attribute means this class and not System.Attribute, because
    /// types in the enclosing namespace take precedence over using directives.
    /// </summary>
    public class Attribute
    {
        public bool isRequired { get; set; }
        public string name { get; set; }
        public int dataType { get; set; }
        public string field { get; set; }
        public string units { get; set; }
        public int prec { get; set; }
        public string knownId { get; set; }
        public string description { get; set; }
        public bool isSystem { get; set; }
        public string nullValueHint { get; set; }
        public int type { get; set; }
        public int attrId { get; set; }
        public int? relationType { get; set; }
        public long? relatedObjectTypeId { get; set; }
        public bool? isAnySubTypeAvailable { get; set; }
    }
}
