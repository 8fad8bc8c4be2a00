/*
 * User account data: display name and name parts, login name, numeric id, and the disabled and
 * dismissed flags.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public interface IUser
    {
        string DisplayName { get; set; }
        string FirstName { get; set; }
        int Id { get; set; }
        bool IsDisabled { get; set; }
        bool IsDismissed { get; set; }
        string LastName { get; set; }
        string MiddleName { get; set; }
        string UserName { get; set; }
    }
}
