/*
 * Creates a BIM object on the workplace by queueing a CreateBimObjectOperation from the factory as
 * a child operation, rather than doing the work in Start itself.
 */
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateBimCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly ISyncOperationFactory _operationFactory;
        
        /// <summary>
        /// Available only when signed in and the project's BIM reference is below 1. A null
        /// anywhere in the chain makes the lifted comparison false, so the command is then
        /// unavailable.
        /// </summary>
        public override bool IsAvailable =>
            _workplaceAdapter.IsSignedIn && _clientProjectAdapter?.CurrentProject?.LinkSettings?.BimRef < 1;
        
        public CreateBimCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter, IClientBimAdapter clientBimAdapter, ISyncOperationFactory operationFactory)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _operationFactory = operationFactory;
            DisplayName = "Create Bim object on workplace";
        }

        protected override void Start()
        {
            SyncOperations.Add(_operationFactory.GetOperation<CreateBimObjectOperation>());
        }
    }
}
