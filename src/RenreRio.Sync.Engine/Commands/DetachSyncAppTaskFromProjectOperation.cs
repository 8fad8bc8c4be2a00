/*
 * Packages the detaching of one project task from its project as a named sync operation. The
 * constructor stores the project adapter and the task, and Start passes that task to the adapter's
 * DetachFromProject.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class DetachSyncAppTaskFromProjectOperation : BaseSyncOperation
    {
        private ProjectTask _projectTask;
        private IRenreRioProjectAdapter _projectAdapter;

        public DetachSyncAppTaskFromProjectOperation(IRenreRioProjectAdapter projectAdapter, ProjectTask projectTask)
        {
            Name = "DetachSyncAppTaskFromProjectOperation";
            DisplayName = "Detach project task from project";
            _projectAdapter = projectAdapter;
            _projectTask = projectTask;
        }

        protected override void Start()
        {
            // All detach behaviour, including any failure, comes from this adapter call, and
            // nothing here catches it.
            _projectAdapter.DetachFromProject(_projectTask);
        }
    }
}
