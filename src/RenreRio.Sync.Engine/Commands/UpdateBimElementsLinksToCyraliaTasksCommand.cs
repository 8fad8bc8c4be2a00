/*
 * Reconciles BIM bindings between client tasks and their RenreRio counterparts. Start reloads both
 * projects, pairs tasks by MsProjectUniqueId, and for each pair decides whether to unbind, skip or
 * rebind. Binding changes are queued as child operations in this order: unbind operations as they
 * arise, then one batch update of retargeted BimRef values, then an update and a check operation
 * for each bound pair. The two helper methods add a message whenever they cause a task to be
 * skipped.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class UpdateBimElementsLinksToCyraliaTasksCommand : BaseSyncOperation
    {

        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        private readonly IRenreRioBimAdapter _renreRioBimAdapter;

        private readonly IClientProjectAdapter _clientProjectAdapter;

        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;
        private readonly ISyncOperationFactory _operationFactory;
        private readonly ILpObjectsEditor _lpObjectsEditor;

        /// <summary>
        /// Requires a signed-in session, a loaded client project with a positive project id and a
        /// positive BIM reference, and a task list whose first item is not null.
        /// </summary>
        public override bool IsAvailable =>
            _workplaceAdapter.IsSignedIn && _clientProjectAdapter.CurrentProject != null &&
            _clientProjectAdapter.CurrentProject.LinkSettings.ProjectId > 0 &&
            _clientProjectAdapter.CurrentProject.Tasks?.Items?.FirstOrDefault() != null &&
            _clientProjectAdapter.CurrentProject.LinkSettings.BimRef > 0;



        public UpdateBimElementsLinksToCyraliaTasksCommand(IRenreRioWorkplaceAdapter workplaceAdapter,
                                    IRenreRioBimAdapter renreRioBimAdapter,
                                    IClientProjectAdapter clientProjectAdapter,
                                    IRenreRioProjectAdapter renreRioProjectAdapter,
                                    ISyncOperationFactory operationFactory,
                                    ILpObjectsEditor lpObjectsEditor)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;
            _operationFactory = operationFactory;
            _lpObjectsEditor = lpObjectsEditor;

            _workplaceAdapter = workplaceAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            DisplayName = $"Update BIM elements links to {_application.Brand.Name} tasks Command";
        }


        protected override void Start()
        {
            // The client project is reloaded synchronously and its messages are kept; the project
            // and its BimRef are read only after this load.
            LoadClientProjectCommand loadClientProjectCommand = new LoadClientProjectCommand(_clientProjectAdapter);
            loadClientProjectCommand.Execute();
            Messages.AddRange(loadClientProjectCommand.Messages);
            var clientProject = _clientProjectAdapter.CurrentProject;
            var bimId = clientProject.LinkSettings.BimRef;

            // The RenreRio project is loaded second and receives the client project adapter as
            // well as its own.
            var loadLpProjectCommand = new LoadLpProjectCommand(_clientProjectAdapter, _renreRioProjectAdapter);
            loadLpProjectCommand.Execute();
            Messages.AddRange(loadLpProjectCommand.Messages);

            var renreRioProject = _renreRioProjectAdapter.CurrentProject;

            // ToDictionary throws on a repeated MsProjectUniqueId, so each non-blank id must occur
            // once per project; tasks with blank ids are excluded and never paired.
            var clientTasksByUid = clientProject.Tasks.Items.Where(x=>!string.IsNullOrWhiteSpace(x.MsProjectUniqueId))
                                        .ToDictionary(x => x.MsProjectUniqueId);

            var cyraliaTasksBySyncId = renreRioProject.Tasks.Items.Where(x => !string.IsNullOrWhiteSpace(x.MsProjectUniqueId))
                                        .ToDictionary(x => x.MsProjectUniqueId);

            //clientTasksIds and renreRioTasksIds exists taskRelations
            var objectRelations = clientProject.Tasks.Items.Where(x => !string.IsNullOrWhiteSpace(x.MsProjectUniqueId) && cyraliaTasksBySyncId.ContainsKey(x.MsProjectUniqueId))
                .Select(x => new ObjectRelation(x, cyraliaTasksBySyncId[x.MsProjectUniqueId]));


            // RenreRio tasks whose BimRef is changed in memory during the loop; they are written
            // back by one batch operation.
            var lpObjectsToUpdateBimRef = new List<ProjectTask>();
            // Maps each RenreRio task to the client task whose BIM elements it should be bound to;
            // Add throws if the same RenreRio task is reached twice.
            var bindsByTask = new Dictionary<ProjectTask, ProjectTask>();
            foreach (var relation in objectRelations)
            {
                // A missing client task throws and stops the whole command, so nothing after the
                // operations already added is queued.
                if (!clientTasksByUid.ContainsKey(relation.ClientObjectSyncId))
                    throw new Exception($"Client and {_application.Brand.Name} projects are not synchronized");
                var clientTask = clientTasksByUid[relation.ClientObjectSyncId];
                // The RenreRio task is fetched by LpObjectId from the project's task indexer
                // rather than from cyraliaTasksBySyncId.
                var renreRioTask = _renreRioProjectAdapter.CurrentProject.Tasks[relation.LpObjectId];

                // A client task without BIM relations only leads to an unbind, and only when its
                // counterpart currently has a positive BimRef.
                if (!clientTask.HasBimRelations)
                {
                    if (renreRioTask.BimRef > 0)
                        SyncOperations.Add(new UnbindLpObjectFromBimOperation(_renreRioBimAdapter, renreRioTask.Id));
                    continue;
                }
                // A task that lists the same element id twice is skipped with a warning, leaving
                // its existing bindings untouched.
                if (!BimModelElementsIdentifiersIsUnique(clientTask, renreRioTask))
                {
                    continue;
                }
                // Elements already bound in this session are skipped with an info message, so no
                // update or check is queued for them.
                if (IsBimModelElementsAlreadyBinded(clientTask, renreRioTask))
                {
                    continue;
                }
                // Example: with bimId 7 and task BimRef 3, an unbind is queued, BimRef becomes 7
                // and the task joins the batch; with a null BimRef the unbind is skipped, because
                // null > 0 is false.
                if (renreRioTask.BimRef != bimId)
                {
                    if (renreRioTask.BimRef > 0) SyncOperations.Add(new UnbindLpObjectFromBimOperation(_renreRioBimAdapter, renreRioTask.Id));
                    renreRioTask.BimRef = bimId;
                    lpObjectsToUpdateBimRef.Add(renreRioTask);
                }
                // Reached both when the BimRef already matched and after retargeting, so every
                // pair that survives the checks gets its bindings updated.
                bindsByTask.Add(renreRioTask, clientTask);
            }
            // Queued even when the list is empty, and placed ahead of all binding operations.
            SyncOperations.Add(new UpdateProjectTasksBimReferenceOperation(_renreRioProjectAdapter, _lpObjectsEditor, lpObjectsToUpdateBimRef));

            //Check, is updated all binds
            foreach (var relation in bindsByTask)
            {
                // Every task in bindsByTask has a BimRef equal to bimId, because it either matched
                // bimId or was just assigned it.
                SyncOperations.Add(_operationFactory.GetOperation<UpdateBimBindingsOperation>(new UpdateBimBindingsOperationArgs(relation.Key.BimRef.Value, relation.Key.Id,
                    relation.Value.BimElements, _clientProjectAdapter.CurrentProject.BimElementIdType)));
                // The check receives its own args object with the same values and directly follows
                // its update; two bound pairs queue update, check, update, check.
                SyncOperations.Add(_operationFactory.GetOperation<CheckUpdateBimBindingsOperation>(new UpdateBimBindingsOperationArgs(relation.Key.BimRef.Value, relation.Key.Id,
                    relation.Value.BimElements, _clientProjectAdapter.CurrentProject.BimElementIdType)));
            }
        }

        private bool IsBimModelElementsAlreadyBinded(ProjectTask clientTask, ProjectTask renreRioTask)
        {
            // Returns false at once when the adapter reports the elements as not bound in the
            // current session; only a true result adds the info message.
            if (!_renreRioBimAdapter.IsElementsBindedInCurrentSession(_clientProjectAdapter.CurrentProject.LinkSettings.BimRef.Value,
                renreRioTask.CyraliaObjectId, clientTask.BimElements)) return false;
            Messages.Add(new SyncMessage("Bim elements already bound",
                $"Task name: {clientTask.Name}; " +
                $"Cyralia id: {renreRioTask.CyraliaObjectId}; " +
                $"BIM elements identifiers: "+ string.Join(",", clientTask.BimElements), SyncMessageLevel.Info));
            return true;
        }

        private bool BimModelElementsIdentifiersIsUnique(ProjectTask clientTask, ProjectTask renreRioTask)
        {
            // Groups identical ids and keeps one id from each group with more than one member; for
            // example, [a, b, a, c, b] yields [a, b].
            List<string> duplicatesBimElementsIds = clientTask.BimElements.GroupBy(x => x).Where(x => x.Count() > 1)
                .Select(x => x.First()).ToList();
            if (!duplicatesBimElementsIds.Any()) return true;

            Messages.Add(new SyncMessage("Duplicated BIM elements identifiers found",
                $"Task name: {clientTask.Name}; " +
                $"Cyralia id: {renreRioTask.CyraliaObjectId}; " +
                $"Duplicate BIM elements identifiers: " + string.Join(",", duplicatesBimElementsIds), SyncMessageLevel.Warning));
            return false;
        }
    }
}
