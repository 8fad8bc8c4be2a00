/*
 * Declares an interface with no members, so implementing it adds no methods to a type.
 */
namespace RenreRio.Sync.Model.Adapters
{
    public interface IClientAdapter
    {
    }
}
