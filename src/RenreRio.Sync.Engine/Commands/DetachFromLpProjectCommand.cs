using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class DetachFromLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRiojectAdapter _renreRiojectAdapter;

        public override bool IsAvailable => _clientProjectAdapter.CurrentProject.LinkSettings.ProjectId > 0;

        public DetachFromLpProjectCommand(IClientProjectAdapter clientProjectAdapter, IRenreRiojectAdapter renreRiojectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRiojectAdapter = renreRiojectAdapter;
            DisplayName = $"Detach from {_application.Brand.Name} project";
        }

        protected override void Start()
        {
            _clientProjectAdapter.CurrentProject.LinkSettings.SetDefaultLinkSettings<Project>();
            _clientProjectAdapter.CurrentProject.LinkSettings.SetDefaultLinkSettings<ProjectTask>();
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();

            _renreRiojectAdapter.DetachFromRenreRioProject();
            _clientProjectAdapter.WorkplaceLinkState = LinkState.Detached;
        }
    }
}
