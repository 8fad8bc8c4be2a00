namespace RenreRio.Sync.Adapters.Dto {

    /// <summary>
    /// Object type folder class definition
    /// </summary>
    public class LpObjectTypeDto
    {
        /// <summary>
        /// [Data type] [Constraints] [External key]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN U]
        /// <summary>
        /// Object type Id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Object type name
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Object type full name
        /// </summary>
        public string fullName { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Object type code
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: Bit]
        /// <summary>
        /// Object type is abstract?
        /// </summary>
        public bool isAbstract { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: Bit]
        /// <summary>
        /// Is need route start after create object of the current type
        /// </summary>
        public bool needStartRouteAfterCreateObject { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: Bit]
        /// <summary>
        /// Current object type can exist only such object like a part of other object. For example ObjectInvoice can exist only like a part of ObjectTask
        /// </summary>
        public bool canExistOnlyAsPartOfOtherObject { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Route schema body
        /// </summary>
        public object routeSchema { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: Bit]
        /// <summary>
        /// Is a need to show actions page if action added = only one action
        /// </summary>
        public bool showActionsPage { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Route schema global variable
        /// </summary>
        public object routeGlobalVariable { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Alias for root object type
        /// </summary>
        public string rootType { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: I8 | I16 | I32 | I64]
        /// <summary>
        /// Parent object type Id
        /// </summary>
        public int? parentId { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: I8 | I16 | I32 | I64]
        /// <summary>
        /// Object type level
        /// </summary>
        public int? level { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: I8 | I16 | I32 | I64]
        /// <summary>
        /// Default tab
        /// </summary>
        public int? defaultTab { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: I8 | I16 | I32 | I64]
        /// <summary>
        /// Default tab attribute definition
        /// </summary>
        public object defaultTabAttributeDefId { get; set; }

        /// <summary>
        /// [Data type] [Constraints]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN]
        /// <summary>
        /// Folder object type category Id
        /// </summary>
        public int categoryId { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Object type color HEX
        /// </summary>
        public string colorHex { get; set; }
    }
}
