/*
 * Indexes an object type's attributes for lookup by known id, and by name for attributes whose
 * known id starts with a sync prefix. It also resolves which attributes relate to a given type.
 * The constructor fills both maps once. Type resolution walks the object type tree passed in,
 * using DependedTypes as children, so a subtype can be matched to the ancestor type an attribute
 * points at.
 */
#region

using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Template;
using ICyraliaObjectAttribute = RenreRio.Plugin.Sdk.Abstract.Template.ICyraliaObjectAttribute;

#endregion

namespace RenreRio.Sync.Model.Template
{
    public class CyraliaObjectTemplate : ICyraliaObjectTemplate
    {
        /// <summary>
        /// One attribute per known id; the first one seen wins.
        /// </summary>
        private readonly Dictionary<string, ICyraliaObjectAttribute> _attKnownIdToRenreRioAttribute = new Dictionary<string, ICyraliaObjectAttribute>();
        /// <summary>
        /// Keeps every prefixed attribute under its name, so duplicate names stay detectable.
        /// </summary>
        private readonly Dictionary<string, List<ICyraliaObjectAttribute>> _attNameToCustomAttributes = new Dictionary<string, List<ICyraliaObjectAttribute>>();
        /// <summary>
        /// Root nodes of the type tree searched by GetAllSubTypesById.
        /// </summary>
        private IEnumerable<IObjectType> _allObjectTypes;

        public CyraliaObjectTemplate(IEnumerable<ICyraliaObjectAttribute> cyraliaObjectAttributes, IEnumerable<IObjectType> allObjectTypes, string syncAttPrefix)
        {
            _allObjectTypes = allObjectTypes;
            FillDictionaries(cyraliaObjectAttributes, syncAttPrefix);
        }

        public IObjectType ObjectType { get; set; }
      

        public ICyraliaObjectAttribute GetCyraliaAttributeByKnownId(string knownId)
        {
            // An unknown known id yields null.
            _attKnownIdToRenreRioAttribute.TryGetValue(knownId, out var att);

            return att;
        }

        public IEnumerable<ICyraliaObjectAttribute> GetCyraliaAttributesByRelatedTypeId(long typeId)
        {
            var attributes = new List<ICyraliaObjectAttribute>();
            // Example: an attribute allowing any subtype relates to type 10, whose subtypes are 11
            // and 12, with 13 under 12. For typeId 13 this yields 10, so every attribute related
            // to 10 is returned. Without such a match, typeId itself is used.
            var relatedObjectTypeId = GetRelatedId(typeId, _attKnownIdToRenreRioAttribute);
            foreach (var att in _attKnownIdToRenreRioAttribute)
            {
                if (att.Value.RelatedObjectTypeId == null)
                    continue;

                if (att.Value.RelatedObjectTypeId == relatedObjectTypeId)
                    attributes.Add(att.Value);
            }

            return attributes;
        }

        public bool TryGetCustomAttributeKnownIdByName(string name, out string knownId)
        {
            knownId = string.Empty;
            _attNameToCustomAttributes.TryGetValue(name, out var atts);
            // True only for exactly one custom attribute under the name; none or several leave
            // knownId empty and return false.
            if (atts?.Count != 1)
                return false;

            knownId = atts.First().KnownId;

            return true;
        }

        public IEnumerable<ICyraliaObjectAttribute> GetAllAttributes()
        {
            // One entry per known id, since duplicates were dropped while filling.
            return _attKnownIdToRenreRioAttribute.Values;
        }
        /// <summary>
        /// Takes the first attribute, in dictionary order, with IsAnySubTypeAvailable true whose
        /// related type has typeId among its descendants. The related type is not its own
        /// descendant, so a typeId equal to it falls through to returning typeId.
        /// </summary>
        private long GetRelatedId(long typeId, IDictionary<string, ICyraliaObjectAttribute> attributes)
        {
            foreach (var att in attributes)
            {
                if (att.Value.IsAnySubTypeAvailable == null || att.Value.IsAnySubTypeAvailable.Value == false)
                    continue;

                if (att.Value.RelatedObjectTypeId == null)
                    continue;

                var parentId = FindParentId(att.Value.RelatedObjectTypeId.Value, typeId);
                if (!parentId.HasValue)
                    continue;

                return parentId.Value;
            }

            return typeId;
        }

        private void FillDictionaries(IEnumerable<ICyraliaObjectAttribute> cyraliaObjectAttributes, string syncAttributePrefix)
        {
            foreach (var att in cyraliaObjectAttributes)
            {
                if (att.KnownId == null)
                    continue;

                // A repeated known id is skipped here but still reaches the name map below, where
                // the prefix match ignores case.
                if (!_attKnownIdToRenreRioAttribute.ContainsKey(att.KnownId))
                    _attKnownIdToRenreRioAttribute.Add(att.KnownId, att);
                if (att.KnownId.StartsWith(syncAttributePrefix, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (_attNameToCustomAttributes.ContainsKey(att.Name))
                    {
                        _attNameToCustomAttributes[att.Name].Add(att);
                    }
                    else
                    {
                        _attNameToCustomAttributes.Add(att.Name, new List<ICyraliaObjectAttribute> { att });
                    }
                }
            }
        }

        private long? FindParentId(long relatedTypeId, long typeId)
        {
            var childTypes = GetAllSubTypesById(_allObjectTypes, relatedTypeId);
            if (childTypes.Any() && childTypes.Contains(typeId))
                return relatedTypeId;

            return null;
        }

        /// <summary>
        /// Depth-first search for the node whose Id is relatedTypeId. A non-empty result from a
        /// deeper level is returned at once; otherwise the descendants of any match at this level
        /// are returned, or an empty list.
        /// </summary>
        private IEnumerable<long> GetAllSubTypesById(IEnumerable<IObjectType> types, long relatedTypeId)
        {
            var childTypesResult = new List<long>();
            foreach (var type in types)
            {
                if (type.Id == relatedTypeId)
                {
                    var childTypes = GetSubTypesForListOfTypes(type.DependedTypes);
                    childTypesResult.AddRange(childTypes);
                }

                var result = GetAllSubTypesById(type.DependedTypes, relatedTypeId);

                if (result.Any())
                    return result;
            }

            return childTypesResult;
        }

        /// <summary>
        /// Flattens descendants in pre-order, each id followed by its children's ids; null or empty
        /// DependedTypes end a branch.
        /// </summary>
        private IEnumerable<long> GetSubTypesForListOfTypes(IEnumerable<IObjectType> types)
        {
            var childTypes = new List<long>();
            foreach (var type in types)
            {
                childTypes.Add(type.Id);

                if (type.DependedTypes != null && type.DependedTypes.Any())
                {
                    var childs = GetSubTypesForListOfTypes(type.DependedTypes);
                    childTypes.AddRange(childs);
                }
            }

            return childTypes;
        }
    }
}
