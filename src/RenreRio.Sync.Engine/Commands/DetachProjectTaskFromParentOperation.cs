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
        private IRenreRiojectAdapter _renreRiojectAdapter;

        public DetachProjectTaskFromParentOperation(IRenreRiojectAdapter renreRiojectAdapter, ProjectTask projectTask)
        {
            Name = "DetachProjectTaskFromParent";
            DisplayName = "Detach project task from parent";
            _renreRiojectAdapter = renreRiojectAdapter;
            _projectTask = projectTask;
        }

        protected override void Start()
        {
            _renreRiojectAdapter.DetachFromParent(_projectTask);
        }
    }
}
