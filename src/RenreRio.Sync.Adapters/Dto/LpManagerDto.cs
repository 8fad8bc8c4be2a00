/*
 * Like LpControllerDto, except that the id is a long; avatarFileId stays null when it is absent.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class LpManagerDto
    {
        public long id { get; set; }
        public string text { get; set; }
        public bool isInVacation { get; set; }
        public int? avatarFileId { get; set; }
    }
}
