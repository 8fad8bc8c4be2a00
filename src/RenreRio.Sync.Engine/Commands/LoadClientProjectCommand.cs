/*
 * Loads the client project and, if it has tasks to synchronize, runs task validation, copies its
 * messages and throws if validation ends Failed.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System;

namespace RenreRio.Sync.Engine.Commands
{
    public class LoadClientProjectCommand : BaseSyncOperation
    {
        private IClientProjectAdapter _clientProjectAdapter;

        public override bool IsAvailable => _clientProjectAdapter != null;

        public LoadClientProjectCommand(IClientProjectAdapter clientProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            Name = "LoadClientProjectCommand";
            DisplayName = "Load client project command";
        }

        protected override void Start()
        {
            _clientProjectAdapter.LoadProject();

            // Projects without tasks to synchronize skip validation entirely.
            if (!_clientProjectAdapter.HasTasksToSynchronize)
                return;

            var validateOperation = new ValidateTasksCommand(_clientProjectAdapter);
            validateOperation.Execute();
            Messages.AddRange(validateOperation.Messages);
            // Only the Failed state aborts; any other end state of the validation lets the load
            // stand.
            if (validateOperation.State.Equals(SyncOperationState.Failed))
                throw new Exception("Project tasks validation failed");
        }
    }
}
