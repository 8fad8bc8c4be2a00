/*
 * Detaches the client model from its BIM object. When signed in and a positive BIM reference
 * exists, Start resets the BIM part of the link settings to defaults and saves them. It then
 * reports the detachment as an info message. Only the local link settings change; no workplace
 * call is made.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Engine.Commands.WorkplaceCommands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Engine.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public class DetachFromLpBimObjectCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn &&
                                            _clientProjectAdapter.CurrentProject?.LinkSettings?.BimRef > 0;


        public DetachFromLpBimObjectCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            DisplayName = $"Detach from {_application.Brand.Name} Bim Object command";
        }

        protected override void Start()
        {
            _clientProjectAdapter.CurrentProject.LinkSettings.SetDefaultLinkSettings<Bim>();
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();
            Messages.Add(new SyncMessage("Client model is detached from " + _application.Brand.Name + " BIM object", "", SyncMessageLevel.Info));
        }
    }
}
