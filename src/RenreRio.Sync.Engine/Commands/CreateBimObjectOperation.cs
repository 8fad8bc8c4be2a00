/*
 * Registers the client's BIM file as a new BIM object on the workplace. It takes the file name
 * from the client BIM adapter and creates the object through the RenreRio BIM adapter. The
 * returned id is stored as the project's BIM reference in the link settings, the settings are
 * saved, and an info message marks completion.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateBimObjectOperation : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly IClientBimAdapter _clientBimAdapter;

        public CreateBimObjectOperation(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter,
            IRenreRioBimAdapter renreRioBimAdapter, IClientBimAdapter clientBimAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            _clientBimAdapter = clientBimAdapter;
            DisplayName = "Create Bim object on workplace";
        }


        protected override void Start()
        {

            string bimName = _clientBimAdapter.GetBimFileName();
            long bimId = _renreRioBimAdapter.CreateBimObject(bimName);
            // The new id is set on the link settings and saved immediately afterwards, so the
            // reference is persisted before the completion message is added.
            _clientProjectAdapter.CurrentProject.LinkSettings.SetBimReference(bimId);
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();
            Messages.Add(new SyncMessage(DisplayName + " completed", "", SyncMessageLevel.Info));    
                  
        }

    }
}
