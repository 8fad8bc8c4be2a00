/*
 * A command, available while signed in, that has the RenreRio project adapter load a project
 * through LoadLpProjectBySelect. Its display name includes the brand name as read at construction.
 */
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpProjectBySelectCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        public LoadLpProjectBySelectCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            DisplayName = "Load " + _application.Brand.Name + " project";
        }

        protected override void Start()
        {
            _renreRioProjectAdapter.LoadLpProjectBySelect();
        }
    }
}
