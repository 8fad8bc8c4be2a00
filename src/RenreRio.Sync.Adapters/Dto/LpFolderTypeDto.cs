namespace RenreRio.Sync.Adapters.Dto {

    /// <summary>
    /// Object folder class definition
    /// </summary>
    public class LpFolderTypeDto
    {
        /// <summary>
        /// [Data type] [Constraints] [External key]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN U]
        /// [External key: AI U]
        /// <summary>
        /// Folder object type Id
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Folder object type name
        /// </summary>
        public string text { get; set; }

        /// <summary>
        /// [Data type]
        /// <summary>
        /// Folder type full name
        /// </summary>
        public string fullName { get; set; }

        /// <summary>
        /// [Data type]
        /// [Data type: Bit]
        /// <summary>
        /// Is folder object type abstract
        /// </summary>
        public bool isAbstract { get; set; }

        /// <summary>
        /// [Data type] [Constraints]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN]
        /// <summary>
        /// Folder object type category Id
        /// </summary>
        public int categoryId { get; set; }
    }
}
