/*
 * Plain data holders: a page request, plus id and name pairs for groups and users.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class Paging
    {
        public int page { get; set; }
        public int pageSize { get; set; }
    }

    public class GroupDto
    {
        public int id { get; set; }
        public string name { get; set; }
    }

    public class UserDto
    {
        public int id { get; set; }
        public string name { get; set; }
    }
}
