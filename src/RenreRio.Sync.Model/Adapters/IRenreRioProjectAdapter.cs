/*
 * Adds server-side project creation, loading by id or by user selection, and detaching tasks from
 * a project or parent.
 */
namespace RenreRio.Sync.Model.Adapters
{
    public interface IRenreRioProjectAdapter : IProjectAdapter
    {
        long CreateProject(Project clientProject);

        void LoadLpProjectBySelect();
        void DetachFromRenreRioProject();
        void DetachFromProject(ProjectTask projectTask);
        void DetachFromParent(ProjectTask projectTask);

        Project LoadProject(long id);
        long GetProjectIdBySelect();
    }
}
