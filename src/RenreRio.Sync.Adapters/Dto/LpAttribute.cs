/*
 * Describes one attribute definition as plain settable properties: id, name, a numeric data type
 * code, field name, display width, units, precision, and fields for a related object type.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class LpAttribute
    {
        public int id { get; set; }
        public string name { get; set; }
        public int dataType { get; set; }
        public string field { get; set; }
        public int widthInChars { get; set; }
        public string units { get; set; }
        public string nullValueHint { get; set; }
        public int prec { get; set; }
        public bool isExecutableDocumentAttribute { get; set; }
        public bool isSystem { get; set; }
        public string knownId { get; set; }
        public int relatedObjectTypeId { get; set; }
        public int relationType { get; set; }
    }
}
