/*
 * Compares two sets of synchronized objects matched by SyncId and records each difference as an
 * IComparisonResult in ComparisonResults. The collection overload builds dictionaries and hands
 * over to the dictionary overload, which reports objects found on one side only and, for matched
 * pairs, runs the parent check and then the value check. The value check filters each field
 * through ValidateValuesToCompare and routes the BimRef field to CompareByBimReference, which
 * reads the current project's link settings from the client project adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine
{
    public class ObjectsComparer : IObjectsComparer
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly LpMetadata _metadata;
        public List<IComparisonResult> ComparisonResults { get; private set; }

        public ObjectsComparer(IClientProjectAdapter clientProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _metadata = new LpMetadata();
        }

        public void Compare(ICollection<IBaseObject> originObjects,
            ICollection<IBaseObject> targetObjects)
        {
            // ToDictionary throws if a SyncId is null or repeats on one side, so each side needs
            // unique SyncIds here.
            Compare(
                originObjects.ToDictionary(x => x.SyncId, y => y),
                targetObjects.ToDictionary(x => x.SyncId, y => y));
        }


        public void Compare(Dictionary<string, IBaseObject> originObjects,
            Dictionary<string, IBaseObject> targetObjects)
        {
            // Results of any earlier call are discarded, not merged.
            ComparisonResults = new List<IComparisonResult>();
            foreach (var o in originObjects)
            {
                IBaseObject t;
                if (!targetObjects.TryGetValue(o.Key, out t))
                {
                    ComparisonResults.Add(new ComparisonResult(DistinctionType.TargetObjectNotFound, o.Value, null));
                    continue;
                }

                // Pairs flagged as sharing a SyncId with another object are matched but get no
                // parent or value results.
                if (o.Value.HasDuplicatesWithSameSyncId || t.HasDuplicatesWithSameSyncId)
                    continue;

                CompareByParent(o.Value, t);
                CompareByValues(o.Value, t);
            }

            // Second pass catches keys only the target has; their results come after all
            // origin-driven results.
            foreach (var t in targetObjects)
            {
                if (originObjects.ContainsKey(t.Key))
                    continue;

                ComparisonResults.Add(new ComparisonResult(DistinctionType.OriginObjectNotFound, null, t.Value));
            }
        }

        private void CompareByParent(IBaseObject originObject, IBaseObject targetObject)
        {
            if (originObject == null || targetObject == null) return;

            // The return keeps a missing target parent from also counting as a different parent:
            // origin parent "A" with a parentless target yields only TargetObjectParentNotFound.
            if (originObject.HasParent && !targetObject.HasParent)
            {
                ComparisonResults.Add(new ComparisonResult(DistinctionType.TargetObjectParentNotFound, originObject, targetObject));
                return;
            }

            // Two parentless objects compare null to null and match, while an origin without
            // parent and a target with one is reported as different.
            if (originObject.Parent?.SyncId != targetObject.Parent?.SyncId)
                ComparisonResults.Add(new ComparisonResult(DistinctionType.TargetObjectParentIsDifferent, originObject, targetObject));
        }

        private void CompareByValues(IBaseObject originObject, IBaseObject targetObject)
        {
            if (originObject == null || targetObject == null) return;

            var results = new List<IDistinction>();

            foreach (var o in originObject.Values)
            {
                var t = targetObject.GetValue(o.Key);

                // Computed before validation and used only for non-BimRef fields.
                var equal = o.Value.Equals(t);

                if (!ValidateValuesToCompare(originObject, o.Value, t))
                    continue;

                if (o.Key.ToLower().Equals(_metadata.Fields.BimRef.ToLower()))
                {
                    CompareByBimReference(originObject, targetObject, o.Value, t);
                    // Equality is checked again because CompareByBimReference may have set a new
                    // origin value, so a positive BimRef can appear both as a BimRef result and as
                    // a value distinction.
                    if (o.Value.ValueAsLong() > 0 && !o.Value.Equals(t))
                        results.Add(new Distinction(o.Value, t));
                    continue;
                }

                if (!equal)
                    results.Add(new Distinction(o.Value, t));
            }

            // All field differences of one pair are grouped into one TargetObjectValuesChanged
            // result.
            if (results.Any())
            {
                var value = new ComparisonResult(DistinctionType.TargetObjectValuesChanged, originObject, targetObject);
                value.Distinctions.AddRange(results);
                ComparisonResults.Add(value);
            }
        }

        private void CompareByBimReference(
            IBaseObject originObject,
            IBaseObject targetObject,
            IValue originValue,
            IValue targetValue)
        {
            if (!targetObject.IsIntegratedWithBim) return;

            // A null BimRef fails the < 1 test, hence the separate null check; an origin BimRef of
            // 0 with a link BimRef of 42 sets the origin value to 42 before comparing.
            if (((originObject.BimRef < 1) || (originObject.BimRef == null)) &&
                (_clientProjectAdapter.CurrentProject.LinkSettings.BimRef > 0))
                originValue.Set(_clientProjectAdapter.CurrentProject.LinkSettings.BimRef);

            if (originValue.Equals(targetValue)) return;

            var value = new ComparisonResult(DistinctionType.TargetObjectBimRefIsDifferent, originObject, targetObject);
            value.Distinctions.Add(new Distinction(originValue, targetValue));
            ComparisonResults.Add(value);
        }

        /// <summary>
        /// Excludes fields with non-unique names, a missing target value, types that differ and
        /// cannot be parsed, the Id field, standard fields lacking a KnownId on either side unless
        /// one is custom for sync, and a Room's name.
        /// </summary>
        private bool ValidateValuesToCompare(IBaseObject originObject,
            IValue originValue, IValue targetValue)
        {
            if (originValue.NameIsNonUnique)
                return false;

            if (targetValue == null)
                return false;

            if (targetValue.NameIsNonUnique)
                return false;

            if (!originValue.ValueType.Equals(targetValue.ValueType) &&
                !originValue.CanParse(targetValue.ValueType))
                return false;

            if (originValue.KnownId == _metadata.Fields.Id)
                return false;

            if (!originValue.IsCustomForSync && !targetValue.IsCustomForSync &&
                (string.IsNullOrWhiteSpace(originValue.KnownId) || string.IsNullOrWhiteSpace(targetValue.KnownId)))
                return false;

            if (originValue.NameIsNonUnique || targetValue.NameIsNonUnique)
                return false;

            if (originObject is Room && originValue.KnownId == _metadata.Fields.Name)
                return false;

            return true;
        }
    }
}
