/*
 * Loads the RenreRio project whose id is stored in the link settings of the client's current
 * project. The id is read when Start runs, so whichever project is current at that moment is used.
 */
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class LoadLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;

        public LoadLpProjectCommand(IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            DisplayName = "Load " + _application.Brand.Name + " project";
        }

        protected override void Start()
        {
            _renreRioProjectAdapter.LoadProject(_clientProjectAdapter.CurrentProject.LinkSettings.ProjectId);
        }
    }
}
