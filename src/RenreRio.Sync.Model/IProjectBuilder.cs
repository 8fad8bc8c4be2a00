/*
 * Produces a Project through a single Build call.
 */
namespace RenreRio.Sync.Model
{
    public interface IProjectBuilder
    {
        Project Build();
    }
}
