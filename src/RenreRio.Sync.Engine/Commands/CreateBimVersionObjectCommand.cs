/*
 * Publishes a new version of the linked BIM file. Start resolves the local BIM file path and
 * queues two child operations in order: an UploadFileCommand for that path, then a
 * CreateBimVersionObjectOperation. The command is offered only when signed in and the link
 * settings carry a positive BIM reference.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Engine.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateBimVersionObjectCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly ISyncOperationFactory _operationFactory;
        private readonly IClientBimAdapter _clientBimAdapter;

        /// <summary>
        /// The null-conditional chain makes this a lifted nullable comparison: a missing project,
        /// missing settings or a null BimRef all compare false, which leaves the command
        /// unavailable.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn &&
                                            _clientProjectAdapter?.CurrentProject?.LinkSettings?.BimRef > 0;

        public CreateBimVersionObjectCommand(IRenreRioWorkplaceAdapter workplaceAdapter, 
            IClientProjectAdapter clientProjectAdapter, ISyncOperationFactory operationFactory, IClientBimAdapter clientBimAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _operationFactory = operationFactory;
            _clientBimAdapter = clientBimAdapter;

            DisplayName = "Create Bim version on workplace";
        }

        protected override void Start()
        {
            string bimFilePath = _clientBimAdapter.GetBimFilePath();

            // The order matters: the operation queued next reads LinkSettings.ProjectFileId as the
            // new file's id, and removes that file if creating the version fails.
            SyncOperations.Add(_operationFactory.GetOperation<UploadFileCommand>(new UploadFileCommandArgs { Path = bimFilePath }));
            SyncOperations.Add(_operationFactory.GetOperation<CreateBimVersionObjectOperation>(null));
        }
    }
}
