/*
 * Plain wrapper for a paged list of groups, holding paging data, a total and the array of items.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class GroupsDto
    {
        public Paging paging { get; set; }
        public int total { get; set; }
        public GroupDto[] data { get; set; }
    }

}
