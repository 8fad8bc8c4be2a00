/*
 * Wraps the detaching of one project task from its parent as a named sync operation. The adapter
 * and the task are captured in the constructor and used only when Start runs.
 */
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class DetachProjectTaskFromParentOperation : BaseSyncOperation
    {
        private readonly ProjectTask _projectTask;
        private IRenreRioProjectAdapter _renreRioProjectAdapter;

        public DetachProjectTaskFromParentOperation(IRenreRioProjectAdapter renreRioProjectAdapter, ProjectTask projectTask)
        {
            Name = "DetachProjectTaskFromParent";
            DisplayName = "Detach project task from parent";
            _renreRioProjectAdapter = renreRioProjectAdapter;
            _projectTask = projectTask;
        }

        protected override void Start()
        {
            // The detach is delegated entirely to the project adapter, and this operation adds no
            // messages or checks of its own.
            _renreRioProjectAdapter.DetachFromParent(_projectTask);
        }
    }
}
