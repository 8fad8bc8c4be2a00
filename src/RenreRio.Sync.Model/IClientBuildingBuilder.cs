/*
 * Produces a Building through a single Build call.
 */
namespace RenreRio.Sync.Model
{
    public interface IClientBuildingBuilder
    {
        Building Build();
    }
}
