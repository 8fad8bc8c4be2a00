/*
 * Links the open client project to a RenreRio project the user selects. A nested load command
 * picks the project, then the RenreRio project's link settings are copied, merged with client
 * values and marked valid. If the client project has tasks to synchronize, a nested task-relation
 * update must complete before the new settings are saved; otherwise the previous settings and link
 * state are put back. Messages from each nested command are added to this command's list.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class AttachLpProjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;
        private readonly IRenreRioWorkplaceAdapter _renreRioWorkplaceAdapter;

        /// <summary>
        /// Offered only when the user is signed in and the client project does not already have a
        /// valid link.
        /// </summary>
        public override bool IsAvailable => _renreRioWorkplaceAdapter.IsSignedIn &&
                                            !_clientProjectAdapter.WorkplaceLinkState.Equals(LinkState.LinkIsValid);

        public AttachLpProjectCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _renreRioWorkplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            DisplayName = "Attach " + _application.Brand.Name + " project command";
        }

        protected override void Start()
        {
            var loadProjectCommand = new LoadLpProjectBySelectCommand(_renreRioWorkplaceAdapter,
                _clientProjectAdapter,
                _renreRioProjectAdapter);
            loadProjectCommand.Execute();
            Messages.AddRange(loadProjectCommand.Messages);
            // If selecting the project did not complete, it returns before any link setting is
            // touched.
            if (loadProjectCommand.State != SyncOperationState.Completed)
                return;

            // Snapshot of the current settings and link state, used to undo the in-memory change
            // if the task update does not complete.
            var clientLinkSettings = _clientProjectAdapter.CurrentProject.LinkSettings.Clone();
            var clientLinkState = _clientProjectAdapter.WorkplaceLinkState;
            // The merged settings start as a copy of the RenreRio project's settings and then take
            // the BIM reference from the client.
            var renrerioLinkSettings =
                _renreRioProjectAdapter.CurrentProject.LinkSettings.Clone() as ProjectLinkSettings;
            renrerioLinkSettings.SetBimReference(_clientProjectAdapter.CurrentProject.LinkSettings.BimRef);

            // The client's task type is carried over only when the client has no tasks to
            // synchronize.
            if (!_clientProjectAdapter.HasTasksToSynchronize)
            {
                renrerioLinkSettings.SetTaskType(_clientProjectAdapter.CurrentProject.LinkSettings.TaskType);
            }

            renrerioLinkSettings.SetProjectId(_renreRioProjectAdapter.CurrentProject.CyraliaObjectId);
            renrerioLinkSettings.SetProjectAdapter(_clientProjectAdapter);
            _clientProjectAdapter.CurrentProject.LinkSettings = renrerioLinkSettings;
            // The new settings and the valid state are applied before the update command is
            // created, so they are already current when it executes.
            _clientProjectAdapter.WorkplaceLinkState = LinkState.LinkIsValid;

             // With no tasks to synchronize, the settings are saved at once and no update runs.
             if (!_clientProjectAdapter.HasTasksToSynchronize)
             {
                 _clientProjectAdapter.CurrentProject.LinkSettings.Save();
                 return;
             }

            var updateCommand = new UpdateTaskRelationsByMsProjectUniqueId(_renreRioWorkplaceAdapter,
                _clientProjectAdapter, _renreRioProjectAdapter);
            updateCommand.Execute();
            Messages.AddRange(updateCommand.Messages);
            if (updateCommand.State == SyncOperationState.Completed)
                _clientProjectAdapter.CurrentProject.LinkSettings.Save();
            else
            {
                // Only the adapter's in-memory state is restored, because Save was never called on
                // the new settings.
                _clientProjectAdapter.CurrentProject.LinkSettings = clientLinkSettings as ProjectLinkSettings;
                _clientProjectAdapter.WorkplaceLinkState = clientLinkState;
            }
        }
    }
}
