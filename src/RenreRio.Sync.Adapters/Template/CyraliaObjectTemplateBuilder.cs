/*
 * Turns an object type into an attribute template, finding the type by id, by full name, or by
 * category and type name. The workplace adapter supplies two type trees, one of available types
 * and one of all types; each is loaded on first use and kept afterwards. A type missing from the
 * available tree is looked up in the full tree only to choose the error. BuildTemplate fetches the
 * type's template, maps its attributes and drops those mapped to File.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Template;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters.Template
{
    public class CyraliaObjectTemplateBuilder : ICyraliaObjectTemplateBuilder
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        /// <summary>
        /// Loaded with GetAllCategoriesAndTypes(true). Every successful lookup and the template's
        /// ObjectType come from this tree.
        /// </summary>
        private readonly Lazy<List<IObjectType>> _allAvailableCategoriesAndTypes;
        /// <summary>
        /// Loaded with GetAllCategoriesAndTypes(false). It is consulted only after a miss in the
        /// available tree, to tell an unknown type from one without rights.
        /// </summary>
        private readonly Lazy<List<IObjectType>> _allCategoriesAndTypes;

        public CyraliaObjectTemplateBuilder(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _workplaceAdapter = workplaceAdapter;

            // Lazy defers both adapter calls until a lookup needs them, so constructing the
            // builder makes no requests, and each tree is fetched at most once per instance.
            _allAvailableCategoriesAndTypes = new Lazy<List<IObjectType>>(() => _workplaceAdapter.GetAllCategoriesAndTypes(true).DependedTypes);
            _allCategoriesAndTypes = new Lazy<List<IObjectType>>(() => _workplaceAdapter.GetAllCategoriesAndTypes(false).DependedTypes);
        }

        public ICyraliaObjectTemplate Build(long typeId)
        {
            return BuildById(typeId);
        }

        /// <summary>
        /// Finds the category in the available tree, with the rights check done in GetCategory,
        /// then finds the type by name beneath it and builds from its id.
        /// </summary>
        public ICyraliaObjectTemplate Build(string categoryName, string typeName)
        {
            long typeId = GetTypeIdByTypeName(categoryName, typeName);

            return BuildTemplate(typeId);
        }

        public ICyraliaObjectTemplate Build(string typeFullName)
        {
            return BuildByFullName(typeFullName);
        }

        private ICyraliaObjectTemplate BuildByFullName(string typeFullName)
        {
            IObjectType availableObjectType = GetTypeByFullName(typeFullName, _allAvailableCategoriesAndTypes.Value);
            // CheckObjectRights throws whenever availableObjectType is null, so past this block
            // the type is known to be available and its Id can be read.
            if (availableObjectType == null)
            {
                IObjectType objectType = GetTypeByFullName(typeFullName, _allCategoriesAndTypes.Value);

                CheckObjectRights(typeFullName, objectType, availableObjectType);
            }

            return BuildTemplate(availableObjectType.Id);
        }

        private ICyraliaObjectTemplate BuildById(long typeId)
        {
            IObjectType availableObjectType = GetTypeById(typeId, _allAvailableCategoriesAndTypes.Value);
            // As in BuildByFullName, a miss here always ends in an exception, so only available
            // ids reach BuildTemplate.
            if (availableObjectType == null)
            {
                IObjectType objectType = GetTypeById(typeId, _allCategoriesAndTypes.Value);

                CheckObjectRights(typeId.ToString(), objectType, availableObjectType);
            }

            return BuildTemplate(typeId);
        }

        /// <summary>
        /// Throws unless availableObjectType is set. A type absent from the full tree gives "not
        /// found"; one present there but absent from the available tree gives "no rights".
        /// </summary>
        private void CheckObjectRights(string type, IObjectType objectType, IObjectType availableObjectType)
        {
            if (availableObjectType != null) return;

            if (objectType == null) throw new NullReferenceException("Type " + type + " is not found");
            if (availableObjectType == null) throw new NullReferenceException("You don't have rights to the type " + type);
        }

        /// <summary>
        /// Depth-first pre-order search: each node is tested before its DependedTypes, and the
        /// first match wins. A null list, such as a node's null DependedTypes, yields null.
        /// </summary>
        private IObjectType GetTypeById(long typeId, List<IObjectType> objectTypes)
        {
            if (objectTypes == null) return null;

            foreach (IObjectType objectType in objectTypes)
            {
                if (objectType.Id == typeId)
                    return objectType;

                IObjectType resultObjectType = GetTypeById(typeId, objectType.DependedTypes);
                if (resultObjectType != null)
                    return resultObjectType;
            }

            return null;
        }

        /// <summary>
        /// Uses the same search as GetTypeById, matching FullName by exact, case-sensitive
        /// equality.
        /// </summary>
        private IObjectType GetTypeByFullName(string fullName, List<IObjectType> objectTypes)
        {
            if (objectTypes == null) return null;

            foreach (IObjectType objectType in objectTypes)
            {
                if (objectType.FullName == fullName)
                    return objectType;

                IObjectType resultObjectType = GetTypeByFullName(fullName, objectType.DependedTypes);
                if (resultObjectType != null)
                    return resultObjectType;
            }

            return null;
        }

        private long GetTypeIdByTypeName(string categoryName, string typeName)
        {
            IObjectType objectType = GetObjectType(categoryName, typeName);

            return objectType.Id;
        }

        private ICyraliaObjectTemplate BuildTemplate(long typeId)
        {
            var jsonHelper = new JsonHelper();
            var objectTemplate = _workplaceAdapter.GetObjectTemplate(typeId);
            var objectTemplateDto = jsonHelper.DeSerialize<ObjectTemplateDto>(objectTemplate.ToString());

            // These queries are deferred: mapping and filtering run when the sequence is
            // enumerated, and again on each further enumeration.
            var cyraliaObjectAttributes = from attribute in objectTemplateDto.attributes select GetCyraliaObjectAttribute(attribute);

            // File is assigned only as the starting value in GetCyraliaObjectAttribute, so this
            // drops every attribute whose attributeTypeId or valueTypeId matched none of its
            // cases.
            var cyraliaObjectAttributesFiltered = from attribute in cyraliaObjectAttributes where attribute.DataType != RenreRio.Plugin.Sdk.Abstract.Value.ValueType.File select attribute;
            return new CyraliaObjectTemplate(cyraliaObjectAttributesFiltered, _allAvailableCategoriesAndTypes.Value, _workplaceAdapter.RenreRioMetadata.Fields.SyncAttPrefix)
            {
                ObjectType = GetTypeById(typeId, _allAvailableCategoriesAndTypes.Value)
            };
        }

        private ICyraliaObjectAttribute GetCyraliaObjectAttribute(AttributeDto attribute)
        {
            RenreRio.Plugin.Sdk.Abstract.Value.ValueType dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.File;
            if (attribute.attributeTypeId == "relation")
            {
                // Multiplicity 0 counts as multiple, like any value above 1: 0 or 3 give
                // RelationMultiple, and 1 gives Relation.
                if(attribute.relationValue.multiplicity > 1 || attribute.relationValue.multiplicity == 0)
                {
                    dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.RelationMultiple;
                }
                else
                {
                    dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.Relation;
                }
            }
            if(attribute.attributeTypeId == "value")
            {
                // A non-null first list entry takes precedence over valueTypeId, so an integer
                // attribute with listed values becomes ListOfValues.
                if (attribute.valueList?.values?.FirstOrDefault() != null)
                    dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.ListOfValues;
                else
                {
                    // The ifs test distinct strings, so at most one matches. singleText and
                    // multilineText both give String, and any other id keeps File.
                    if (attribute.valueTypeId == "integer") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.Int;
                    if (attribute.valueTypeId == "float") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.Double;
                    if (attribute.valueTypeId == "date") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.Date;
                    if (attribute.valueTypeId == "dateTime") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.DateTime;
                    if (attribute.valueTypeId == "singleText") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.String;
                    if (attribute.valueTypeId == "multilineText") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.String;
                    if (attribute.valueTypeId == "boolean") dataType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType.Boolean;
                }
            }
               
            // Filled for any attribute whose values list is non-null and keyed by entry name;
            // ToDictionary throws if two entries share a name.
            IDictionary<string, string> listOfValues = new Dictionary<string, string>();
            if (attribute.valueList?.values != null)
                listOfValues = attribute.valueList.values.ToDictionary(x => x.name, y => y.value);

            // Stays Undefined for value attributes and for any relationTypeId other than the three
            // handled below.
            var relationType = RenreRio.Plugin.Sdk.Abstract.Template.RelationType.Undefined;
            if (attribute.attributeTypeId == "relation")
            {
                switch (attribute.relationTypeId)
                {
                    case "association":
                        relationType = RenreRio.Plugin.Sdk.Abstract.Template.RelationType.Association;
                        break;
                    case "aggregation":
                        relationType = RenreRio.Plugin.Sdk.Abstract.Template.RelationType.Aggregation;
                        break;
                    case "composition":
                        relationType = RenreRio.Plugin.Sdk.Abstract.Template.RelationType.Composition;
                        break;
                    default:
                        break;
                }
            }

            // The null-conditional chains leave the relation fields null when relationValue is
            // missing. RelatedObjectValue keeps only the first relation value's id.
            var lpobjattribute = new CyraliaObjectAttribute
            {
                Id = attribute.id,
                IsRequired = attribute.isRequired,
                IsEditable = attribute.isEditable,
                Name = attribute.name,
                KnownId = attribute.knownId,
                DataType = dataType,
                RelatedObjectTypeId = attribute?.relationValue?.objectTypeId,
                RelatedObjectValue = attribute?.relationValue?.values?.FirstOrDefault()?.id,
                RelationType = relationType,
                RelationMultiplicity = attribute?.relationValue?.multiplicity,
                ListOfValues = listOfValues,
                IsAnySubTypeAvailable = attribute?.relationValue?.isAnySubTypeAvailable
            };

            return lpobjattribute;
        }

        private IObjectType GetObjectType(string categoryName, string typeName)
        {
            IObjectType category = GetCategory(categoryName);

            return GetObjectType(category, typeName);
        }

        /// <summary>
        /// Searches only the top level of the available tree. On a miss, it checks only the direct
        /// children of the full tree's first root, and CheckObjectRights then throws either "not
        /// found" or "no rights".
        /// </summary>
        private IObjectType GetCategory(string typeName)
        {
            List<IObjectType> allAvailableCategoriesAndTypes = _allAvailableCategoriesAndTypes.Value;
            if (allAvailableCategoriesAndTypes == null) throw new NullReferenceException("Root category is not found");

            IObjectType category = allAvailableCategoriesAndTypes.FirstOrDefault(x => x.Name == typeName);
            if (category == null)
            {
                List<IObjectType> allCategoriesAndTypes = _allCategoriesAndTypes.Value;
                IObjectType rootAllCategory = allCategoriesAndTypes?.FirstOrDefault();
                IObjectType allCategory = GetObjectType(rootAllCategory, typeName, true);
                CheckObjectRights(typeName, allCategory, category);
            }

            return category;
        }

        private IObjectType GetObjectType(IObjectType parentObjectType, string name, bool rootTypes = false)
        {
            return GetLpObjectType(parentObjectType, name, rootTypes);
        }

        /// <summary>
        /// Checks every direct child by Name before descending, then searches each child's subtree
        /// in order; rootTypes stops the search after the direct children. The recursive calls
        /// leave rootTypes false, so they search all the way down. Example: with children A and B,
        /// where A has a child named T and B itself is named T, the result is B.
        /// </summary>
        private IObjectType GetLpObjectType(IObjectType parentObjectType, string name, bool rootTypes = false)
        {
            if (parentObjectType.DependedTypes != null && parentObjectType.DependedTypes.Any())
            {
                foreach (IObjectType objectType in parentObjectType.DependedTypes)
                {
                    if (objectType.Name == name)
                        return objectType;
                }

                if (rootTypes) return null;

                foreach (IObjectType objectType in parentObjectType.DependedTypes)
                {
                    IObjectType objectType1 = GetLpObjectType(objectType, name);
                    if (objectType1 != null)
                        return objectType1;
                }
            }

            return null;
        }
    }
}
