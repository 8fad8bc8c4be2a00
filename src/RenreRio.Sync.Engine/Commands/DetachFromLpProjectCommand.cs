/*
 * Detaches the client project from its remote project. Start resets the project and task link
 * settings to their defaults, saves them, asks the remote project adapter to detach, and then
 * marks the workplace link as Detached. The command is available only while the link settings hold
 * a positive project id.
 */
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class DetachFromLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;

        public override bool IsAvailable => _clientProjectAdapter.CurrentProject.LinkSettings.ProjectId > 0;

        public DetachFromLpProjectCommand(IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            DisplayName = $"Detach from {_application.Brand.Name} project";
        }

        protected override void Start()
        {
            // Both the Project and the ProjectTask settings are reset before Save, so the defaults
            // for both kinds are what gets persisted.
            _clientProjectAdapter.CurrentProject.LinkSettings.SetDefaultLinkSettings<Project>();
            _clientProjectAdapter.CurrentProject.LinkSettings.SetDefaultLinkSettings<ProjectTask>();
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();

            _renreRioProjectAdapter.DetachFromRenreRioProject();
            // The link state is set last. If any earlier step throws, the state keeps its previous
            // value.
            _clientProjectAdapter.WorkplaceLinkState = LinkState.Detached;
        }
    }
}
