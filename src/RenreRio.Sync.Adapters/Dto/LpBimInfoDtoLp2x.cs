using System.Collections.Generic;

namespace RenreRio.Sync.Adapters.Dto
{
    public class LpBimInfoDtoLp2x
    {
        /// <summary>
        /// Check isReady and hasErrors before using data, which stays null when the payload omits
        /// it.
        /// </summary>
        public bool isReady { get; set; }
        public bool hasErrors { get; set; }
        /// <summary>
        /// A plain int, so a missing field binds as 0 rather than null.
        /// </summary>
        public int cyraliaObjectId { get; set; }
        /// <summary>
        /// Ссылка на активную версию объект. Не используется.
        /// </summary>
        public int activeVersionCyraliaObjectId { get; set; }
        public string originFormat { get; set; }
        public int engineType { get; set; }
        /// <summary>
        /// Список пар [ExternalId [uniqueId], имя топологического объекта], по сути список для отображеиня.
        /// </summary>
        public List<Dictionary<string, string>> data { get; set; }
    }
}
