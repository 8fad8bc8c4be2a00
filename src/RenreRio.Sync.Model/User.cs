/*
 * Plain data holder for a user's identity, name parts, display name and dismissed/disabled flags,
 * with no behaviour of its own.
 */
namespace RenreRio.Sync.Model
{
    using RenreRio.Plugin.Sdk.Abstract.Model;

    public class User : IUser
    {
        public int Id { get; set; }

        public string UserName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public bool IsDismissed { get; set; }

        public bool IsDisabled { get; set; }

        public string DisplayName { get; set; }
    }
}
