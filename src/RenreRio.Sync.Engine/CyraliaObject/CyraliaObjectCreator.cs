/*
 * Builds the field-value dictionary for new objects from a template and each source object, then
 * passes it to the workplace adapter to create objects one at a time or in bulk. Create and
 * BulkCreate store the template in an instance field before GetValues and its helpers read it, so
 * overlapping calls on one instance with different templates would mix them. GetValues copies the
 * template's default values, then overwrites them with the name, mapped attribute values,
 * viewpoints and, on request, BIM and project references. Single creation throws on a negative id
 * and then waits a configured delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Adapters.Dto.CreateObjectDto;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.CyraliaObject
{
    public class CyraliaObjectCreator : ICyraliaObjectCreator
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        /// <summary>
        /// Set at the start of every Create or BulkCreate call and read by all value-building
        /// helpers.
        /// </summary>
        private ICyraliaObjectTemplate _objectTemplate;
        /// <summary>
        /// Supplies the field keys and known ids that the helpers look up in the template.
        /// </summary>
        private LpMetadata _metadata;

        public CyraliaObjectCreator(IRenreRioWorkplaceAdapter workplaceAdapter
            , IClientProjectAdapter clientProjectAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _metadata = new LpMetadata();
        }

        /// <summary>
        /// The adapter's id is returned as is unless it is negative, which is treated as failure.
        /// </summary>
        public long Create(ICyraliaObjectTemplate objectTemplate, IBaseObject objectToCreate
            , bool linkToBim = false, bool linkToProject = false)
        {
            _objectTemplate = objectTemplate;
            var createdObjectId = CreateRenreRioObject(objectToCreate, linkToBim, linkToProject);
            if (createdObjectId < 0)
                throw new Exception("Error creating RenreRio object.");

            // Runs only after a successful creation, pausing for the configured delay before
            // returning.
            Thread.Sleep(Settings.Default.CreateObjectsDelay);
            return createdObjectId;
        }

        /// <summary>
        /// Values are built for all objects before the single adapter call, so an unsupported value
        /// type in any object throws before anything is created.
        /// </summary>
        public void BulkCreate(ICyraliaObjectTemplate objectTemplate, List<IBaseObject> objects
            , bool linkToBim = false, bool linkToProject = false)
        {
            _objectTemplate = objectTemplate;
            var objectArgs = objects.Select(x => new CreateLpObjectArgs
            {
                Values = GetValues(x, linkToBim, linkToProject),
                BimElementIds = x.BimElements
            }).ToList();

            var results = _workplaceAdapter.BulkCreate(objectArgs);

            // Results are read by position, so entry i must belong to objects[i]; objects whose
            // result failed keep their previous CyraliaObjectId.
            for (int i = 0; i < objects.Count; i++)
            {
                if (results.CreatedObjectsResults[i].IsSuccess)
                    objects[i].CyraliaObjectId = results.CreatedObjectsResults[i].Id;
            }
        }

        public void AttachObjects(long objectId, long targetAttributeId, string[] objectsToAttach)
        {
            _workplaceAdapter.AppendObjectsByAttribute(objectId, targetAttributeId, objectsToAttach);
        }

        private long CreateRenreRioObject(IBaseObject baseObject, bool linkToBim, bool linkToProject)
        {
            var values = GetValues(baseObject, linkToBim, linkToProject);
            return _workplaceAdapter.CreateObject(new CreateLpObjectArgs
            {
                Values = values,
                BimElementIds = baseObject.BimElements
            });
        }

        private IDictionary<string, object> GetValues(IBaseObject baseObject, bool linkToBim, bool linkToProject)
        {
            if (_objectTemplate.Values == null)
                throw new NullReferenceException(baseObject.Name + " template is null");

            // Works on a copy so the template's own dictionary is never changed by the writes
            // below.
            var fields = _objectTemplate.Values.ToDictionary(x => x.Key, y => y.Value);

            // The name is written only when it is non-blank and the template already has a name
            // field, so a template without one never gains it.
            if (!string.IsNullOrWhiteSpace(baseObject.Name) && (_objectTemplate.Values.ContainsKey(_metadata.Fields.Name)))
                fields[_metadata.Fields.Name] = baseObject.Name;

            // Values are applied in order, so a later value mapped to the same field replaces an
            // earlier one.
            foreach (var value in baseObject.Values)
            {
                SetAttributeValue(fields, value.Value);
            }

            // Viewpoints are applied after attribute values and win if both map to the same field.
            if (baseObject is IViewPoints viewPointsObj)
                SetViewPoints(fields, viewPointsObj.ViewPoints);

            if(linkToBim) 
                SetBimReference(fields);

            if(linkToProject)
                SetProjectReference(fields);

            return fields;
        }

        /// <summary>
        /// A BimRef below 1, for example 0, leaves the template's default in place.
        /// </summary>
        private void SetBimReference(IDictionary<string, object> values)
        {
            if (_clientProjectAdapter.CurrentProject.LinkSettings == null)
                return;

            if (_clientProjectAdapter.CurrentProject.LinkSettings.BimRef < 1)
                return;

            if (values.ContainsKey(_metadata.Fields.BimRef))
                values[_metadata.Fields.BimRef] = _clientProjectAdapter.CurrentProject.LinkSettings.BimRef;
        }
        /// <summary>
        /// Needs LinkSettings even though only the project Id is written; an Id of 0 leaves the
        /// template default.
        /// </summary>
        private void SetProjectReference(IDictionary<string, object> values)
        {
            if (_clientProjectAdapter.CurrentProject.LinkSettings == null)
                return;

            if (_clientProjectAdapter.CurrentProject.Id < 1)
                return;

            if (values.ContainsKey(_metadata.Fields.Project))
                values[_metadata.Fields.Project] = _clientProjectAdapter.CurrentProject.Id;
        }

        /// <summary>
        /// Writes the list as "[a,b]" from each viewpoint's string form; an empty list or a missing
        /// field leaves the template value.
        /// </summary>
        private void SetViewPoints(IDictionary<string, object> values, List<ViewPoint> viewPoints)
        {
            if (!viewPoints.Any())
                return;

            var field = _objectTemplate.GetCyraliaAttributeByKnownId(_metadata.AttributesKnownIds.ViewPoints)?.Field;

            if (string.IsNullOrWhiteSpace(field))
                return;

            if(values.ContainsKey(field))
                values[field] = "[" + string.Join(",", viewPoints) + "]";
        }

        /// <summary>
        /// Unlike the other setters, this writes the attribute's field even when the template
        /// dictionary lacks that key.
        /// </summary>
        private void SetAttributeValue(IDictionary<string, object> values, IValue value)
        {
            if (value.NameIsNonUnique)
                return;

            // Without an explicit known id, the display name is looked up among the template's
            // custom attributes; if neither resolves, the value is ignored.
            var knownId = value.KnownId;
            if (string.IsNullOrWhiteSpace(knownId) 
                && !_objectTemplate.TryGetCustomAttributeKnownIdByName(value.DisplayName, out knownId))
                return;

            var attr = _objectTemplate.GetCyraliaAttributeByKnownId(knownId);

            if (attr == null || string.IsNullOrWhiteSpace(attr.Field))
                return;

            // The conversion follows the attribute's data type, not the source value's own type.
            switch (attr.DataType)
            {
                case Plugin.Sdk.Abstract.Value.ValueType.Int:
                    values[attr.Field] = value.ValueAsInt();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.Long:
                    values[attr.Field] = value.ValueAsLong();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.String:
                    values[attr.Field] = value.ValueAsString();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.Date:
                    // A missing date is stored as null rather than skipped.
                    values[attr.Field] = value.ValueAsDate()?.ToFormattedString();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.DateTime:
                    // Date-times are converted to UTC before formatting.
                    values[attr.Field] = value.ValueAsDateTime()?.ToUniversalTime().ToFormattedString();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.Double:
                    values[attr.Field] = value.ValueAsDouble();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.Boolean:
                    values[attr.Field] = value.ValueAsBool();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.ListOfValues:
                    values[attr.Field] = value.ValueAsListOfValues();
                    break;
                case Plugin.Sdk.Abstract.Value.ValueType.Relation:
                    values[attr.Field] = value.ValueAsRelation();
                    break;
                // Any other type aborts value building, and with it the whole Create or BulkCreate
                // call.
                default:
                    var error = $"Value type {attr.DataType} is not processed. Attribute name: {value.Name}";
                    throw new ArgumentOutOfRangeException(error);
            }
        }
    }
}
