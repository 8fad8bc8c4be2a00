namespace RenreRio.Sync.Adapters.Dto {
    /// <summary>
    /// Same id, text, urlPart and categoryId keys as LpBimRefDto, without iconCssClass or isClosed.
    /// A missing id or categoryId binds as 0.
    /// </summary>
    public class ValueAsLinkOneToOneDto
    {
        /// <summary>
        /// [Data type] [Constraints]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN]
        /// <summary>
        /// Link object Id
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// [Data type]
        /// <summary>
        /// Link text
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// [Data type]
        /// <summary>
        /// Url part
        /// </summary>
        public string urlPart { get; set; }
        /// <summary>
        /// [Data type] [Constraints]
        /// [Data type: I8 | I16 | I32 | I64]
        /// [Constraints: PK NN]
        /// <summary>
        /// category Id
        /// </summary>
        public int categoryId { get; set; }
    }
}
