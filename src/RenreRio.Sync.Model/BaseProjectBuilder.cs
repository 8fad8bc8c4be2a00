/*
 * Builds a Project by running five abstract steps in a fixed order inside Build; every step works
 * on the shared _project field, which Build then returns to the caller.
 */
namespace RenreRio.Sync.Model;

public abstract partial class BaseProjectBuilder : IProjectBuilder
{
    protected Project _project;

    /// <summary>Build project object by current settings</summary>
    public Project Build()
    {
        CreateBlankProject();
        SetProjectProperties();
        SetTaskRelations();
        SetTasks();
        SetProjectStart();
        return _project;
    }

    protected abstract void CreateBlankProject();
    protected abstract void SetProjectProperties();
    protected abstract void SetTaskRelations();
    protected abstract void SetTasks();
    protected abstract void SetProjectStart();
}
