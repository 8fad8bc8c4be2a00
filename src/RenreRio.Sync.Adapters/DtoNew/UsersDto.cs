/*
 * Plain wrapper for a paged list of users, holding paging data, a total and the array of items.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class UsersDto
    {
        public Paging paging { get; set; }
        public int total { get; set; }
        public UserDto[] data { get; set; }
    }
}
