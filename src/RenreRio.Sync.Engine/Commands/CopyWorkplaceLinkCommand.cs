/*
 * Sync command that calls Copy on the current project's link settings. It is offered only while
 * the workplace link state is something other than Detached.
 */
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CopyWorkplaceLinkCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;

        /// <summary>
        /// Detached is the only state that hides the command. This check never looks at the project
        /// id or the contents of the link settings.
        /// </summary>
        public override bool IsAvailable => !_clientProjectAdapter.WorkplaceLinkState.Equals(Model.LinkState.Detached);

        public CopyWorkplaceLinkCommand(IClientProjectAdapter clientProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            Name = nameof(CopyWorkplaceLinkCommand);
            DisplayName = "Copy workplace link command";
        }

        protected override void Start()
        {
            _clientProjectAdapter.CurrentProject.LinkSettings.Copy();
        }
    }
}
