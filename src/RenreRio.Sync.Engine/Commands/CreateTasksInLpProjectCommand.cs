/*
 * Creates each task given at construction through the RenreRio project adapter, one call per task
 * in list order. Only then does it save the link settings of the client's current project. An
 * exception from any task call ends the loop, and the save does not run.
 */
using System.Collections.Generic;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateTasksInLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;
        private readonly List<ProjectTask> _tasks;

        public CreateTasksInLpProjectCommand(IClientProjectAdapter clientProjectAdapter,
            IRenreRioProjectAdapter renreRioProjectAdapter, List<ProjectTask> tasks)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            _tasks = tasks;
            // The brand name is read once, when the command is constructed.
            DisplayName = "Create tasks in " + _application.Brand.Name + " project";
        }

        protected override void Start()
        {
            _tasks.ForEach(_renreRioProjectAdapter.CreateTask);
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();
        }
    }
}
