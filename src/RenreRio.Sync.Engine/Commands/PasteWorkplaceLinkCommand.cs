/*
 * Sync command that calls Paste on the current project's link settings. It is available whenever
 * those settings report a non-empty buffer.
 */
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class PasteWorkplaceLinkCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;

        public override bool IsAvailable => _clientProjectAdapter.CurrentProject.LinkSettings.IsBufferEmpty == false;

        public PasteWorkplaceLinkCommand(IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            Name = nameof(PasteWorkplaceLinkCommand);
            DisplayName = "Paste workplace link command";
        }

        protected override void Start()
        {
            // CurrentProject is read when Start runs, not at construction. The project changed is
            // whichever one is current at that moment.
            _clientProjectAdapter.CurrentProject.LinkSettings.Paste();
        }
    }
}
