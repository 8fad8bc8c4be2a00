/*
 * A sync operation that creates a server-side project from the client project. Start first runs a
 * LoadClientProjectCommand synchronously and aborts with an exception if it fails. It then creates
 * the project through the RenreRio adapter and stores the returned id on the client project.
 * Finally it queues a task-creation command as a child operation.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CreateNewProjectCommand : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;

        #region InterfaceProperties

        /// <summary>
        /// The null-conditional lifts the comparison, so a null CurrentProject gives null &lt;= 0,
        /// which is false and makes the command unavailable. Only projects whose id is 0 or
        /// negative qualify.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter.CurrentProject?.CyraliaObjectId <= 0;

        #endregion

        #region Constructors

        public CreateNewProjectCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;

            Name = "CreateNewProjectCommand";
            DisplayName = "Create new project command";
        }

        #endregion

        #region BaseOverrides

        protected override void Start()
        {
            Create();
        }

        #endregion

        private void Create()
        {
            var loadCommand = new LoadClientProjectCommand(_clientProjectAdapter);
            loadCommand.Execute();
            // The load command's messages are copied before throwing, so the reasons for the
            // failure appear in this command's messages.
            if (loadCommand.State == SyncOperationState.Failed)
            {
                Messages.AddRange(loadCommand.Messages);
                throw new Exception("Project tasks validation failed");
            }

            // The id is stored on the client project before the task command is built, so the
            // client project already carries it when that command runs.
            var projectId = _renreRioProjectAdapter.CreateProject(_clientProjectAdapter.CurrentProject);
            _clientProjectAdapter.CurrentProject.SetCyraliaId(projectId);

            var tasks = _clientProjectAdapter.CurrentProject.Tasks.Items;
            // The task command is added to SyncOperations rather than executed here. It receives
            // the task list as it is at this point.
            var createTasksInLpProjectCommand = new CreateTasksInLpProjectCommand(_clientProjectAdapter, _renreRioProjectAdapter, tasks);
            SyncOperations.Add(createTasksInLpProjectCommand);

            Messages.Add(new SyncMessage("Project is created", "", SyncMessageLevel.Info));
        }
    }
}
