/*
 * Plain data shapes describing one object's link to a model, with a readiness flag, integer engine
 * and state codes and the array of linked elements, each carrying an object id, two string
 * identifiers and its own state code.
 */
namespace RenreRio.Sync.Adapters.Dto.Bim
{
    public class LinkedBimElementsDto
    {
        public bool isReady { get; set; }
        public int engineType { get; set; }
        public int cyraliaObjectId { get; set; }
        public int modelState { get; set; }
        /// <summary>
        /// No code here creates this array, so it stays null unless it is assigned.
        /// </summary>
        public BimelementDto[] bimElements { get; set; }
    }

    public class BimelementDto
    {
        public int objectId { get; set; }
        public string uniqueId { get; set; }
        public string externalId { get; set; }
        public int state { get; set; }
    }

}
