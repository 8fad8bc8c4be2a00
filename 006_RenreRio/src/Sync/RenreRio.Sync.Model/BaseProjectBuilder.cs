namespace RenreRio.Sync.Model;

public partial class BaseProjectBuilder : IProjectBuilder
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
}
