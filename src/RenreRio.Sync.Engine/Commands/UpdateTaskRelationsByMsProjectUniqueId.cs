/*
 * Rebuilds the client project's saved task relations by pairing client tasks with RenreRio tasks
 * that share a MsProjectUniqueId. Start validates both projects first, then updates the links.
 * Validation throws when either project is null or has no tasks, and adds warnings listing tasks
 * that have no unique id. UpdateLinks indexes client tasks by id, matches the server tasks against
 * that index, and warns about tasks found on only one side. It then replaces all stored relations
 * with the matched pairs and saves the link settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class UpdateTaskRelationsByMsProjectUniqueId : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        #region InterfaceProperties
        /// <summary>
        /// Requires both a signed-in session and a workplace link that the client adapter reports
        /// as valid.
        /// </summary>
        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter.WorkplaceLinkState.Equals(LinkState.LinkIsValid);

        #endregion

        public UpdateTaskRelationsByMsProjectUniqueId(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;

            Name = "UpdateTaskRelationsByMsProjectUniqueId";
            DisplayName = "Update task relations by MS Project Unique ID";
        }

        #region BaseOverrides
        protected override void Start()
        {
            ValidateProjects();
            UpdateLinks();
        }

        #endregion

        private void ValidateProjects()
        {
            // The null checks come before each Tasks access, so a missing project is reported by
            // its own message rather than failing on a member access.
            if (_clientProjectAdapter.CurrentProject == null)
                throw new Exception("Client project is null");
            if (!_clientProjectAdapter.CurrentProject.Tasks.Items.Any())
                throw new Exception("Client project is empty");
            if (_renreRioProjectAdapter.CurrentProject == null)
                throw new Exception($"{_application.Brand.Name} project is null");
            if (!_renreRioProjectAdapter.CurrentProject.Tasks.Items.Any())
                throw new Exception($"{_application.Brand.Name} project is empty");
            // Ids that are null, empty or whitespace-only count as missing. The warning text is
            // the header, a colon, then one "Id - Name" line per task.
            var clientTasks = _clientProjectAdapter.CurrentProject.Tasks.Items.Where(x => string.IsNullOrWhiteSpace(x.MsProjectUniqueId)).Select(x => $"{x.Id} - {x.Name}").ToList();
            if (clientTasks.Any())
            {
                const string messageHeader = "Client tasks without MS Project Unique ID";
                var messageText = messageHeader + ":" + Environment.NewLine + string.Join(Environment.NewLine, clientTasks);
                Messages.Add(new SyncMessage(messageHeader, messageText, SyncMessageLevel.Warning));
            }
            var lpTasks = _renreRioProjectAdapter.CurrentProject.Tasks.Items.Where(x => string.IsNullOrWhiteSpace(x.MsProjectUniqueId)).Select(x => $"{x.Id} - {x.Name}").ToList();
            if (lpTasks.Any())
            {
                var messageHeader = $"{_application.Brand.Name} tasks without MS Project Unique ID";
                var messageText = messageHeader + ":" + Environment.NewLine + string.Join(Environment.NewLine, lpTasks);
                Messages.Add(new SyncMessage(messageHeader, messageText, SyncMessageLevel.Warning));
            }
        }

        private void UpdateLinks()
        {
            // Keyed by unique id. Add throws if two client tasks share the same id.
            var clientMsProjectUniqueIdsToTasks = new Dictionary<string, ProjectTask>();
            var commonTaskRelations = new Dictionary<string, ObjectRelation>();
            var lpTasksNotExistingInClientProject = new List<ProjectTask>();
            var clientTasksNotExistingInLpProject = new List<ProjectTask>();

            foreach (var clientTask in _clientProjectAdapter.CurrentProject.Tasks.Items)
            {
                if (string.IsNullOrWhiteSpace(clientTask.MsProjectUniqueId))
                    continue;
                clientMsProjectUniqueIdsToTasks.Add(clientTask.MsProjectUniqueId, clientTask);
            }

            foreach (var lpTask in _renreRioProjectAdapter.CurrentProject.Tasks.Items)
            {
                if (string.IsNullOrWhiteSpace(lpTask.MsProjectUniqueId))
                    continue;
                // For example, client ids {A, B} and server ids {B, C} give one relation for B, C
                // in the server-only list, and A later in the client-only list. Two server tasks
                // sharing an id that exists on the client make the second Add throw.
                if (clientMsProjectUniqueIdsToTasks.ContainsKey(lpTask.MsProjectUniqueId))
                    commonTaskRelations.Add(lpTask.MsProjectUniqueId, new ObjectRelation(clientMsProjectUniqueIdsToTasks[lpTask.MsProjectUniqueId], lpTask));
                else
                    lpTasksNotExistingInClientProject.Add(lpTask);
            }

            // Client-only tasks are those indexed above that got no relation in the server pass.
            foreach (var task in clientMsProjectUniqueIdsToTasks.Values)
            {
                if (!commonTaskRelations.ContainsKey(task.MsProjectUniqueId))
                    clientTasksNotExistingInLpProject.Add(task);
            }
         
            if (clientTasksNotExistingInLpProject.Any())
            {
                var messageHeader = "Client tasks missing in "+_application.Brand.Name+" project";
                var messageText = messageHeader + ":" + Environment.NewLine + string.Join(Environment.NewLine, clientTasksNotExistingInLpProject.Select(x=> $"{x.Id} - {x.Name}"));
                Messages.Add(new SyncMessage(messageHeader, messageText, SyncMessageLevel.Warning));
            }

            if (lpTasksNotExistingInClientProject.Any())
            {
                var messageHeader = _application.Brand.Name + " project's tasks missing in client project";
                var messageText = messageHeader + ":" + Environment.NewLine + string.Join(Environment.NewLine, lpTasksNotExistingInClientProject.Select(x => $"{x.Id} - {x.Name}"));
                Messages.Add(new SyncMessage(messageHeader, messageText, SyncMessageLevel.Warning));
            }

            // All existing relations are cleared first, so pairs from earlier runs that no longer
            // match are dropped before the new ones are set.
            _clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.Clear();
            foreach (var commonTaskRelation in commonTaskRelations.Values)
            {
                _clientProjectAdapter.CurrentProject.LinkSettings.TaskRelations.SetTaskRelation(commonTaskRelation);
            }

            // The adapter is assigned to the link settings before Save is called on them.
            _clientProjectAdapter.CurrentProject.LinkSettings.SetProjectAdapter(_clientProjectAdapter);
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();
        }
    }
}
