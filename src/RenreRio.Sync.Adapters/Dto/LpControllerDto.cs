/*
 * Holds a person reference: id, display text, vacation flag and optional avatar file id.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class LpControllerDto
    {
        public int id { get; set; }
        public string text { get; set; }
        public bool isInVacation { get; set; }
        public int? avatarFileId { get; set; }
    }
}
