using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpProjectBySelectCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRiojectAdapter _renreRiojectAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        public LoadLpProjectBySelectCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter, IRenreRiojectAdapter renreRiojectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRiojectAdapter = renreRiojectAdapter;
            DisplayName = "Load " + _application.Brand.Name + " project";
        }

        protected override void Start()
        {
            _renreRiojectAdapter.LoadLpProjectBySelect();
        }
    }
}
