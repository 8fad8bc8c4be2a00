/*
 * Enum of access levels for an object type, numbered upward from None.
 */
namespace RenreRio.Sync.Adapters.Model
{
    public enum ObjectTypeRights
    {
        /// <summary>
        /// Starts at 1, so Read is 2 and All is 6, and default(ObjectTypeRights) is 0, which
        /// matches no named member.
        /// </summary>
        None = 1,
        Read,
        Update,
        Create,
        Delete,
        All
    }
}
