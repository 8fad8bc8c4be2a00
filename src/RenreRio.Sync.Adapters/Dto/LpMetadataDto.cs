/*
 * Describes one attribute's display and relation metadata. Nullable properties stay null when
 * their value is absent, instead of defaulting to zero or false.
 */
namespace RenreRio.Sync.Adapters.Dto {
    public class LpMetadataDto
    {
        public int id { get; set; }
        public int? childId { get; set; }
        public string knownId { get; set; }
        public string displayName { get; set; }
        /// <summary>
        /// Typed as object, so it can hold any value shape, including null.
        /// </summary>
        public object nullValueHint { get; set; }
        public int dataType { get; set; }
        public int relationMultiplicity { get; set; }
        public string field { get; set; }
        public bool showAsTab { get; set; }
        public bool showOnGeneralPage { get; set; }
        public float sortWeight { get; set; }
        public string units { get; set; }
        public bool dontShowIfNull { get; set; }
        public bool hasDefaultValue { get; set; }
        public int? relatedObjectTypeId { get; set; }
        public int? relatedObjectCategoryId { get; set; }
        public int? relationType { get; set; }
        public bool? isAnySubTypeAvailable { get; set; }
        public bool wrapFieldOnNewRow { get; set; }
        /// <summary>
        /// Each entry pairs a string id with its display value.
        /// </summary>
        public Listofvalue[] listOfValues { get; set; }
        public int prec { get; set; }
    }

    public class Listofvalue
    {
        public string id { get; set; }
        public string value { get; set; }
    }
}
