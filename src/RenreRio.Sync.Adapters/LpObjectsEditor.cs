/*
 * Changes existing workplace objects: it attaches related objects to a relation attribute, applies
 * edited values, archives objects and deletes them. All value edits funnel into Edit(IBaseObject,
 * List<IValue>). That method keeps only values that map to an editable attribute of the object's
 * own template, then makes one EditObject call per object. EditObjects handles only comparison
 * results whose target values changed, and writes the origin values onto the target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters
{
    public class LpObjectsEditor : ILpObjectsEditor
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;

        private readonly JsonHelper _jsonHelper;

        public LpObjectsEditor(IRenreRioWorkplaceAdapter workplaceAdapter, IRenreRioBimAdapter renreRioBimAdapter)
        {
            this._workplaceAdapter = workplaceAdapter;
            this._renreRioBimAdapter = renreRioBimAdapter;
            this._jsonHelper = new JsonHelper();
        }

        public void AttachObjects(IBaseObject targetObject, string targetAttributeKnownId, List<IBaseObject> objectsToAttach)
        {
            #region Checking args
            // A null or empty list, or one whose first item is null, returns before the other
            // checks, so a null target with nothing to attach raises no error.
            if (objectsToAttach?.FirstOrDefault() == null) return;
            if (targetObject == null) throw new ArgumentNullException(nameof(targetObject), "Target object is null");
            if (string.IsNullOrWhiteSpace(targetAttributeKnownId)) throw new ArgumentNullException(nameof(targetAttributeKnownId), "Target attribute knownId is empty or null");
            #endregion

            #region Getting relation attribute
            var lpObject = this._workplaceAdapter.GetObject(targetObject.Id);
            var jsonHelper = new JsonHelper();
            var cyraliaObject = jsonHelper.DeSerialize<CyraliaObjectDto>(lpObject.ToString());
            var relationAttribute = cyraliaObject.attributes.FirstOrDefault(x => x.knownId == targetAttributeKnownId);
            if (relationAttribute == null) throw new ArgumentException($"Can't find attribute with knownId {targetAttributeKnownId} in the type {targetObject.CyraliaTypeName}");

            // New ids come first and existing ids follow, with duplicates kept. For example,
            // attaching 7 to a relation holding 3 and 7 sends "7", "3", "7".
            var relationsIds = objectsToAttach.Select(x => x.CyraliaObjectId.ToString()).ToList();
            IEnumerable<string> existingRelations = relationAttribute.relationValue.values.Select(x => x.id.ToString());
            relationsIds.AddRange(existingRelations);
            #endregion

            // The combined list is sent in a single call.
            this._workplaceAdapter.AppendObjectsByAttribute(targetObject.CyraliaObjectId, targetAttributeKnownId, relationsIds);
        }

        public void EditObjects(List<IComparisonResult> comparisonResults)
        {
            foreach (var comparisonResult in comparisonResults.Where(x => x.DistinctionType == DistinctionType.TargetObjectValuesChanged))
            {
                // The origin side's values are written onto the target object, one Edit call per
                // changed result.
                Edit(comparisonResult.Target, comparisonResult.Distinctions.Select(x => x.OriginValue).ToList());
            }
        }

        public void Edit(Dictionary<IBaseObject, List<IValue>> objectsToEdit)
        {
            foreach (var objectToEdit in objectsToEdit)
            {
                Edit(objectToEdit.Key, objectToEdit.Value);
            }
        }

        public void Edit(IBaseObject baseObject, List<IValue> values)
        {
            var objectTemplate = baseObject.Template;
            var valuesToSet = new List<IValue>();
            foreach (var value in values)
            {
                // The known id is used as given, without lower-casing, and falls back to a lookup
                // by display name when it is blank.
                var attributeKnownId = value.KnownId;
                if (string.IsNullOrWhiteSpace(attributeKnownId))
                {
                    if (!objectTemplate.TryGetCustomAttributeKnownIdByName(value.Name, out attributeKnownId)) continue;
                }

                var cyraliaAttribute = objectTemplate.GetCyraliaAttributeByKnownId(attributeKnownId);
                if (cyraliaAttribute == null) continue;
                // Values for unknown or read-only attributes are dropped silently. EditObject is
                // still called even when no values remain.
                if (!cyraliaAttribute.IsEditable) continue;

                valuesToSet.Add(value);
            }

            this._workplaceAdapter.EditObject(baseObject.Id, valuesToSet);
        }

        public void Archive(List<IBaseObject> objects)
        {
            foreach (var cyraliaObject in objects)
            {
                // One adapter call per object, in list order, so a failure partway leaves the
                // earlier objects already archived.
                this._workplaceAdapter.Archive(cyraliaObject.CyraliaObjectId);
            }
        }

        public void Delete(List<IBaseObject> objects)
        {
            foreach (var cyraliaObject in objects)
            {
                // Deletes one object per call in list order, so a failure partway leaves the
                // earlier objects already deleted.
                this._workplaceAdapter.Delete(cyraliaObject.CyraliaObjectId);
            }
        }
    }
}
