using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRiojectAdapter _renreRiojectAdapter;

        public LoadLpProjectCommand(IClientProjectAdapter clientProjectAdapter, IRenreRiojectAdapter renreRiojectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRiojectAdapter = renreRiojectAdapter;
            DisplayName = "Load " + _application.Brand.Name + " project";
        }

        protected override void Start()
        {
            _renreRiojectAdapter.LoadProject(_clientProjectAdapter.CurrentProject.LinkSettings.ProjectId);
        }
    }
}
