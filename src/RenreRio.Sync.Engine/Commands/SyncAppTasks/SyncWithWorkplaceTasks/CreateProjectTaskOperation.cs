/*
 * Wraps one project task creation as a sync operation. The task and adapter are given at
 * construction and held until Start passes the task to the adapter.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands.SyncAppTasks.SyncWithWorkplaceTasks
{
    public sealed class CreateProjectTaskOperation : BaseSyncOperation
    {
        private ProjectTask _projectTask;
        private IProjectAdapter _projectAdapter;
        
        public CreateProjectTaskOperation(IProjectAdapter projectAdapter, ProjectTask projectTask)
        {
            _projectAdapter = projectAdapter;
            _projectTask = projectTask;
            // Name holds a fixed key, separate from the display text on the next line.
            this.Name = "CreateProjectTask";
            this.DisplayName = "Create project task";
        }
        
        protected override void Start()
        {
            _projectAdapter.CreateTask(_projectTask);
        }
    }
}
