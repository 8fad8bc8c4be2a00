/*
 * Turns comparer results into an ordered list of sync operations. Subclasses must set the
 * comparer, the type queue, the editor, the factory and the adapters before Build is called. Build
 * groups results by the runtime type of each object, then walks _typesQueue forward to add
 * creation, value-update and BIM-reference operations. A second walk in reverse order adds the
 * archive and delete operations. All operations go into the shared _syncOperations list, which is
 * never cleared, so a second Build call appends to the first call's results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using IBaseObject = RenreRio.Plugin.Sdk.Abstract.Model.IBaseObject;
using DistinctionType = RenreRio.Plugin.Sdk.Abstract.Model.DistinctionType;

namespace RenreRio.Sync.Engine.Commands
{
    public abstract partial class SyncOperationQueueBuilder
    {
        protected IObjectsComparer _comparer;

        protected Adapters.ILpObjectsEditor _objectsEditor;
        protected ISyncOperationFactory _operationFactory;
        protected List<ISyncOperation> _syncOperations;

        protected IClientBuildingAdapter _clientBuildingAdapter;
        protected IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        protected IRenreRioBimAdapter _renreRioBimAdapter;

        /// <summary>
        /// The order of this array sets the order of the create and update operations, and its
        /// reverse sets the order of the archive and delete operations.
        /// </summary>
        protected Type[] _typesQueue;

        /// <summary>
        /// Number of comparison results carried by each UpdateOperation.
        /// </summary>
        private const int PageSize = 25;

        public SyncOperationQueueBuilder()
        {
            _syncOperations = new List<ISyncOperation>();
        }

        public List<ISyncOperation> Build()
        {
            // When there are no differences, the method returns before anything is added,
            // including the level and equipment creation operations.
            if (!_comparer.ComparisonResults.Any() || _comparer.ComparisonResults.All(x => x.DistinctionType == DistinctionType.Equal))
                return _syncOperations;

            var objCompareResultsByType = new Dictionary<Type, List<IComparisonResult>>();
            foreach (var comparisonResult in _comparer.ComparisonResults)
            {
                if (comparisonResult.Origin == null && comparisonResult.Target == null)
                    throw new NullReferenceException("Origin and target objects are null");
                // Results are keyed by exact runtime type, with Origin preferred and Target used
                // only when Origin is null. A subclass of a queued type gets its own key that
                // never equals a queue entry, so its results are not used.
                var objType = comparisonResult.Origin?.GetType() ?? comparisonResult.Target.GetType();
                if (objCompareResultsByType.TryGetValue(objType, out var value))
                    value.Add(comparisonResult);
                else
                {
                    objCompareResultsByType.Add(objType, new List<IComparisonResult> { comparisonResult });
                }
            }

            foreach (var typeToSync in _typesQueue)
            {
                // These creation operations are added whenever the type appears in the queue, even
                // if no comparison results of that type exist, because they come before the lookup
                // that skips the type.
                if (typeToSync == typeof(Level))
                    CreateRoomObjectsOperations();
                if (typeToSync == typeof(EquipmentType))
                    CreateEquipmentInstancesOperations();
                if (!objCompareResultsByType.TryGetValue(typeToSync, out var objResults))
                    continue;

                BuildUpdateValuesOperations(objResults.Where(x => x.DistinctionType == DistinctionType.TargetObjectValuesChanged).ToList());
                BuildUpdateBimRefOperations(objResults.Where(x => x.DistinctionType == DistinctionType.TargetObjectBimRefIsDifferent).ToList());
            }
            
            foreach (var typeToSync in _typesQueue.Reverse())
            {
                if (!objCompareResultsByType.TryGetValue(typeToSync, out var objResults))
                    continue;
                BuildArchiveAndDeleteOperations(objResults);
            }

            return _syncOperations;
        }

        /// <summary>
        /// Keeps only elements whose runtime type matches one of the six listed classes and is
        /// listed in typesToUpdate. Each continue inside the switch skips to the next pair of the
        /// foreach. The case patterns also match subclasses, while the Contains test uses the exact
        /// listed type.
        /// </summary>
        private Dictionary<string, IBaseObject> GetBuildingElementsToCompare(Building building, ICollection<Type> typesToUpdate)
        {
            var buildingElementsToUpdate = new Dictionary<string, IBaseObject>();
            foreach (var pair in building.SyncIdToBuildingElement)
            {
                switch (pair.Value)
                {
                    case Building _:
                        if (!typesToUpdate.Contains(typeof(Building))) continue;
                        break;
                    case Level _:
                        if (!typesToUpdate.Contains(typeof(Level))) continue;
                        break;
                    case RoomGroup _:
                        if (!typesToUpdate.Contains(typeof(RoomGroup))) continue;
                        break;
                    case Room _:
                        if (!typesToUpdate.Contains(typeof(Room))) continue;
                        break;
                    case EquipmentType _:
                        if (!typesToUpdate.Contains(typeof(EquipmentType))) continue;
                        break;
                    case EquipmentInstance _:
                        if (!typesToUpdate.Contains(typeof(EquipmentInstance))) continue;
                        break;
                    default: continue;
                }
                buildingElementsToUpdate.Add(pair.Key, pair.Value);
            }

            return buildingElementsToUpdate;
        }

        private void BuildUpdateValuesOperations(List<IComparisonResult> objectsToUpdate)
        {
            if (!objectsToUpdate.Any()) return;
            // Pages through the results until a page comes back empty. For example, 60 results
            // give pages of 25, 25 and 10 at i = 0, 1 and 2; at i = 3 the page is empty and the
            // method returns.
            for (var i = 0;; i++)
            {
                var pagedOperations = objectsToUpdate.Skip(i * PageSize).Take(PageSize).ToList();
                if (!pagedOperations.Any()) return;
                _syncOperations.Add(new UpdateOperation(_objectsEditor, pagedOperations));
            }
        }

        private void BuildUpdateBimRefOperations(List<IComparisonResult> comparisonResults)
        {
            foreach (var comparisonResult in comparisonResults)
            {
                // Only the first distinction is read, and First throws if Distinctions is empty.
                // An unbind operation is queued only when both the origin and the target reference
                // are positive.
                var expVal = comparisonResult.Distinctions.First().OriginValue.ValueAsLong();
                var val = comparisonResult.Distinctions.First().TargetValue.ValueAsLong();
                if (expVal > 0 && val > 0)
                    _syncOperations.Add(new UnbindLpObjectFromBimOperation(_renreRioBimAdapter, comparisonResult.Target.CyraliaObjectId));
            }

            // Every BIM-reference result, whether unbound or not, then gets a paged update. Any
            // unbind operations come before those updates in the queue.
            BuildUpdateValuesOperations(comparisonResults);
        }

        private void BuildArchiveAndDeleteOperations(List<IComparisonResult> comparisonResults)
        {
            // Only results for objects found on the target but missing in the client are used.
            // Those not yet archived are archived, and those already archived are deleted, with
            // one operation per object and no paging.
            var objectsNotInClient = comparisonResults.Where(x => x.DistinctionType == DistinctionType.OriginObjectNotFound && x.Target != null)
                .Select(x => x.Target).ToList();
            BuildArchiveOperations(objectsNotInClient.Where(x => x.DateArchived == null).ToList());
            BuildDeleteOperations(objectsNotInClient.Where(x => x.DateArchived != null).ToList());
        }

        private void BuildArchiveOperations(List<IBaseObject> objectsToArchive)
        {
            foreach (var objectToArchive in objectsToArchive)
            {
                _syncOperations.Add(new ArchiveOperation(_objectsEditor,  new List<IBaseObject> { objectToArchive }));
            }
        }

        private void BuildDeleteOperations(List<IBaseObject> objectsToDelete)
        {
            foreach (var objectToDelete in objectsToDelete)
            {
                _syncOperations.Add(new DeleteOperation(_objectsEditor, new List<IBaseObject> { objectToDelete }));
            }
        }

        private void CreateRoomObjectsOperations()
        {
            // Resolved with null args, in the order levels, room groups, rooms.
            _syncOperations.AddRange(new List<ISyncOperation>
            {
                _operationFactory.GetOperation<CreateLevelsCommand>(),
                _operationFactory.GetOperation<CreateRoomGroupsCommand>(),
                _operationFactory.GetOperation<CreateRoomsOperation>()
            });
        }

        private void CreateEquipmentInstancesOperations()
        {
            // Equipment types are created, then loaded, before the instances that follow them in
            // the queue.
            _syncOperations.AddRange(new List<ISyncOperation>
            {
                _operationFactory.GetOperation<CreateEquipmentTypesCommand>(),
                _operationFactory.GetOperation<LoadLpEquipmentTypesOperation>(),
                _operationFactory.GetOperation<CreateEquipmentInstancesCommand>()
            });
        }
    }
}
