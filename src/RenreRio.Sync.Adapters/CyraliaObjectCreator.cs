/*
 * Turns a plugin-side object into a request that creates a new object in the workplace. Create
 * stores the given template in a field. It then gathers attribute values and sends them, with the
 * template's type id and the object's name, to the workplace adapter. Every private helper reads
 * the template that the latest Create call stored, so calls on one instance must not overlap.
 * Values are added in a fixed order: author first, then view points, BIM and project links when
 * asked for, then each of the object's own values mapped by the attribute's data type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Adapters
{
    public class CyraliaObjectCreator : ICyraliaObjectCreator
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        /// <summary>
        /// Set at the start of each Create call and read by every helper below, so its value is
        /// always the template of the most recent call.
        /// </summary>
        private ICyraliaObjectTemplate _objectTemplate;

        public CyraliaObjectCreator(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter)
        {
            this._workplaceAdapter = workplaceAdapter;
            this._clientProjectAdapter = clientProjectAdapter;
        }

        /// <summary>
        /// linkToBim and linkToProject only decide whether the BIM and project reference steps run,
        /// and both are off by default.
        /// </summary>
        public long Create(ICyraliaObjectTemplate objectTemplate, IBaseObject objectToCreate, bool linkToBim = false, bool linkToProject = false)
        {
            this._objectTemplate = objectTemplate;
            var createdObjectId = CreateRenreRioObject(objectToCreate, linkToBim, linkToProject);
            // Only a negative id from the adapter counts as failure. For example, -1 throws here,
            // while 0 and positive ids are returned unchanged.
            if (createdObjectId < 0) throw new Exception("Error creating RenreRio object.");

            return createdObjectId;
        }

        private long CreateRenreRioObject(IBaseObject baseObject, bool linkToBim, bool linkToProject)
        {
            var values = GetValues(baseObject, linkToBim, linkToProject);
            // The name travels in the request's Name field and the type in ObjectTypeId, which is
            // why SetAttributeValue skips values with the Name and Type known ids.
            var objectToCreate = new CreateLpObjectArgs { ObjectTypeId = this._objectTemplate.ObjectType.Id, Name = baseObject.Name, AttributeValues = values, };

            return this._workplaceAdapter.CreateObject(objectToCreate);
        }

        private List<ObjectAttributeValue> GetValues(IBaseObject baseObject, bool linkToBim, bool linkToProject)
        {
            var values = new List<ObjectAttributeValue>();
            // Author goes in before the object's own values.
            SetAuthor(values);

            var objectWithViewPoints = baseObject as IViewPoints;
            // Only objects that implement IViewPoints reach the view point step; any other object
            // skips it.
            if (objectWithViewPoints != null) SetViewPoints(values, objectWithViewPoints.ViewPoints);

            if (linkToBim) SetBimReference(values, baseObject);
            if (linkToProject) SetProjectReference(values);

            // The dictionary key is ignored and only the IValue is passed on. Values that match no
            // template attribute are dropped inside SetAttributeValue.
            foreach (var keyValuePair in baseObject.Values)
            {
                SetAttributeValue(values, keyValuePair.Value);
            }

            return values;
        }

        private void SetAuthor(List<ObjectAttributeValue> values)
        {
            // For author we can not get value as string from adapter, so we do it before pass the value to the common malipulation
            var authorAttribute = this._objectTemplate.GetCyraliaAttributeByKnownId(this._workplaceAdapter.RenreRioMetadata.AttributesKnownIds.Author);
            // A template without an author attribute sends no author value at all.
            if (authorAttribute == null) return;

            // The related id comes from the template attribute's RelatedObjectValue, not from the
            // object, so every object created with the same template gets the same author.
            var authorValue = new ObjectAttributeRelationValue { AttributeId = authorAttribute.Id, AttributeKnownId = authorAttribute.KnownId, RelationValue = new List<string> { authorAttribute.RelatedObjectValue.ToString() }, };
            values.Add(authorValue);
        }

        private void SetBimReference(List<ObjectAttributeValue> values, IBaseObject baseObject)
        {
        }

        private void SetProjectReference(List<ObjectAttributeValue> values)
        {
            if (this._clientProjectAdapter.CurrentProject.LinkSettings == null)
            {
            }
        }

        private void SetViewPoints(List<ObjectAttributeValue> values, List<ViewPoint> viewPoints)
        {
            // An empty view point list returns at once.
            if (!viewPoints.Any()) return;
        }

        private void SetAttributeValue(List<ObjectAttributeValue> values, IValue value)
        {
            // Values flagged with a non-unique name are skipped before any template lookup.
            if (value.NameIsNonUnique) return;
            // Type and Name are already carried by the request itself, so these values are skipped
            // to avoid sending them twice.
            if (value.KnownId == this._workplaceAdapter.RenreRioMetadata.Fields.Type) return;
            if (value.KnownId == this._workplaceAdapter.RenreRioMetadata.Fields.Name) return;

            // Known ids are lower-cased before lookup, so "Status" is looked up as "status". A
            // null or blank known id falls back to a lookup by display name, and the value is
            // dropped if that also fails.
            var attributeKnownId = value.KnownId?.ToLower();
            if (string.IsNullOrWhiteSpace(attributeKnownId))
            {
                if (!this._objectTemplate.TryGetCustomAttributeKnownIdByName(value.Name, out attributeKnownId)) return;
            }

            var cyraliaAttribute = this._objectTemplate.GetCyraliaAttributeByKnownId(attributeKnownId);
            // A known id that the template does not define is skipped silently.
            if (cyraliaAttribute == null) return;

            ObjectAttributeValue resultValue = null;
            // Numeric, string and formula values are sent as their string form. Dates are
            // formatted, and date-times are converted to UTC before formatting. When a conversion
            // yields null, the attribute is still sent, with a null Value.
            switch (cyraliaAttribute.DataType)
            {
                case ValueType.Double:
                case ValueType.Int:
                case ValueType.String:
                case ValueType.Formula:
                    {
                        resultValue = new ObjectAttributeSimpleValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, Value = value.ValueAsString() };
                        break;
                    }

                case ValueType.Date:
                    {
                        resultValue = new ObjectAttributeSimpleValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, Value = value.ValueAsDate()?.ToFormattedString() };
                        break;
                    }

                case ValueType.DateTime:
                    {
                        resultValue = new ObjectAttributeSimpleValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, Value = value.ValueAsDateTime()?.ToUniversalTime().ToFormattedString() };
                        break;
                    }

                case ValueType.Boolean:
                    {
                        resultValue = new ObjectAttributeSimpleValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, Value = value.ValueAsBool()?.ToString() };
                        break;
                    }

                case ValueType.Relation:
                    {
                        // An empty single relation is skipped rather than sent. Otherwise its one
                        // id becomes a one-element list.
                        if (!value.ValueAsRelation().HasValue) return;

                        resultValue = new ObjectAttributeRelationValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, RelationValue = new List<string> { value.ValueAsRelation().ToString() } };
                        break;
                    }

                case ValueType.RelationMultiple:
                    {
                        // Only a null list is skipped, so an empty list is sent as it is.
                        if (value.ValueAsMultiplyRelation() == null) return;

                        resultValue = new ObjectAttributeRelationValue { AttributeId = cyraliaAttribute.Id, AttributeKnownId = cyraliaAttribute.KnownId, RelationValue = value.ValueAsMultiplyRelation() };
                        break;
                    }

                default:
                    {
                        // Any other data type aborts the whole creation, so each new ValueType
                        // needs a case here.
                        var errorMessage = $"Value type {cyraliaAttribute.DataType} is not processed. Attribute name: {value.Name}";
                        throw new ArgumentOutOfRangeException(errorMessage);
                    }
            }

            if (resultValue != null) values.Add(resultValue);
        }
    }
}
