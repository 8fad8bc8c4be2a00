/*
 * Fetches one object type's template from the workplace adapter and indexes its attribute
 * definitions by known id, by field, and, for known ids carrying the sync prefix, by attribute
 * name. The type is given either by ids or by category and type names, which are first resolved by
 * walking the category tree. All remote calls happen in the constructors. After that, lookups run
 * in memory, and the template values and attributes are handed out only as deep copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using Newtonsoft.Json.Linq;
using Attribute = RenreRio.Sync.Adapters.Dto.Attribute;

namespace RenreRio.Sync.Adapters
{
  /// <summary>
  /// Use "CyraliaObjectTemplateBuilder" and "CyraliaObjectTemplate" instead
  /// </summary>
  [Obsolete("Use \"CyraliaObjectTemplateBuilder\" and \"CyraliaObjectTemplate\" instead")]
  public class LpObjectTemplate
  {
    private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
    /// <summary>
    /// Maps a known id to the first attribute seen with it; later duplicates are ignored.
    /// </summary>
    private readonly Dictionary<string, Attribute> _attKnownIdToRenreRioAttribute;
    /// <summary>
    /// Maps a field key to the first attribute seen with that field.
    /// </summary>
    private readonly Dictionary<string, Attribute> _attFieldToAttribute;
    /// <summary>
    /// Groups sync-prefixed attributes by name; a name with more than one entry is treated as
    /// ambiguous when looked up.
    /// </summary>
    private readonly Dictionary<string, List<Attribute>> _attNameToCustomAttributes;
    private readonly JsonSimplifier _jsonSimplifier;
    /// <summary>
    /// Set once by BuildTemplate from the template's "values" object and "attributes" array.
    /// </summary>
    private JObject _objectTemplate;
    private JArray _attributes;

    /// <summary>
    /// simplified without metadata
    /// </summary>
    public JObject TemplateAsJson
    {
      // Returns a deep copy so that callers filling in values never change the shared template.
      get => (_objectTemplate.DeepClone() as JObject);
    }
    /// <summary>
    /// simplified without metadata
    /// </summary>
    public JArray AttributesAsJson
    {
      get => (_attributes.DeepClone() as JArray);
    }
    public long TypeId { get; private set; }
    public long CategoryId { get; private set; }
    public string TypeName { get; private set; }
    public string CategoryName { get; private set; }

    /// <summary>
    /// Resolves the category and type names to ids first, because BuildTemplate fetches the
    /// template by TypeId.
    /// </summary>
    public LpObjectTemplate(IRenreRioWorkplaceAdapter workplaceAdapter, string categoryName, string typeName)
    {
      _workplaceAdapter = workplaceAdapter;
      _attNameToCustomAttributes = new Dictionary<string, List<Attribute>>();
      _attFieldToAttribute = new Dictionary<string, Attribute>();
      _attKnownIdToRenreRioAttribute = new Dictionary<string, Attribute>();
      _jsonSimplifier = new JsonSimplifier();

      CategoryName = categoryName;
      TypeName = typeName;

      GetTypeIdByCategoryAndTypeNames(categoryName, typeName);

      BuildTemplate();
    }

    /// <summary>
    /// Uses the given ids as they are; CategoryName and TypeName stay null.
    /// </summary>
    public LpObjectTemplate(IRenreRioWorkplaceAdapter workplaceAdapter, long categoryId, long typeId)
    {
      _workplaceAdapter = workplaceAdapter;
      _attNameToCustomAttributes = new Dictionary<string, List<Attribute>>();
      _attFieldToAttribute = new Dictionary<string, Attribute>();
      _attKnownIdToRenreRioAttribute = new Dictionary<string, Attribute>();
      _jsonSimplifier = new JsonSimplifier();

      CategoryId = categoryId;
      TypeId = typeId;

      BuildTemplate();
    }

    /// <summary>
    /// Only the type id is known here; CategoryId keeps its default of zero and the names stay
    /// null.
    /// </summary>
    public LpObjectTemplate(IRenreRioWorkplaceAdapter workplaceAdapter, long typeId)
    {
      _workplaceAdapter = workplaceAdapter;
      _attKnownIdToRenreRioAttribute = new Dictionary<string, Attribute>();
      _attFieldToAttribute = new Dictionary<string, Attribute>();
      _jsonSimplifier = new JsonSimplifier();
      TypeId = typeId;

      _attNameToCustomAttributes = new Dictionary<string, List<Attribute>>();
      BuildTemplate();
    }

    public string GetAttributeKey(string knownId)
    {
      // Gives the field key for a known id, or an empty string when the id is not indexed; callers
      // treat a blank result as "skip".
      return _attKnownIdToRenreRioAttribute.TryGetValue(knownId, out var att) ? att.field : string.Empty;
    }

    public bool GetAttributeByKnownId(string knownId, out Attribute attribute)
    {
      return _attKnownIdToRenreRioAttribute.TryGetValue(knownId, out attribute);
    }

    public bool GetAttributeByField(string field, out Attribute attribute)
    {
      return _attFieldToAttribute.TryGetValue(field, out attribute);
    }

    /// <summary>
    /// Holds only attributes that have a known id, since BuildTemplate skips all others.
    /// </summary>
    public List<Attribute> GetAllAttributes()
    {
      return _attFieldToAttribute.Values.ToList();
    }

    private void GetTypeIdByCategoryAndTypeNames(string categoryName, string typeName)
    {
      var type = GetObjectType(categoryName, typeName);
      // The type id is converted through Int32 before it is stored in the long property.
      TypeId = Convert.ToInt32(type.id);
      CategoryId = type.categoryId;
    }

    private void BuildTemplate()
    {
      var jsonHelper = new JsonHelper();
      // Requests the template for TypeId, passing an empty sequence of ids.
      var template = _workplaceAdapter.GetObjectTemplate(TypeId, Enumerable.Empty<long>());

      var attributesTemplate = jsonHelper.DeSerialize<ObjectAttributeDefinitions>(template.ToString());
      foreach (var attribute in attributesTemplate.attributes)
      {
        // Attributes without a known id are left out of every index.
        if (attribute.knownId == null) continue;

        if (!_attKnownIdToRenreRioAttribute.ContainsKey(attribute.knownId))
          _attKnownIdToRenreRioAttribute.Add(attribute.knownId, attribute);

        if (!_attFieldToAttribute.ContainsKey(attribute.field))
          _attFieldToAttribute.Add(attribute.field, attribute);

        // The prefix check ignores case; the prefix comes from the adapter's metadata.
        if (attribute.knownId.StartsWith(_workplaceAdapter.RenreRioMetadata.Fields.SyncAttPrefix,StringComparison.OrdinalIgnoreCase))
        {
          if (_attNameToCustomAttributes.ContainsKey(attribute.name))
            _attNameToCustomAttributes[attribute.name].Add(attribute);
          else
            _attNameToCustomAttributes.Add(attribute.name, new List<Attribute>() {attribute});
        }
      }

      _objectTemplate = template["values"] as JObject;
      _attributes = template["attributes"] as JArray;
      // Simplifies the kept values and attributes before any caller receives a copy of them.
      _jsonSimplifier.SimplifyJson(_objectTemplate, _attributes);
    }

    private LpObjectType GetObjectType(string categoryName, string typeName)
    {
      var category = GetCategory(categoryName);

      var type = GetObjectType(category, typeName);
      return type;
    }

    /// <summary>
    /// The parameter holds a category name; the search covers only the direct children of the first
    /// root entry returned, and throws when there is no root.
    /// </summary>
    private LpObjectType GetCategory(string typeName)
    {
      var types = _workplaceAdapter.GetAllCategoriesAndTypes<LpObjectType[]>(true);
      var rootCat = types.FirstOrDefault();
      if (rootCat == null) throw new NullReferenceException("Root category is not found");
      var category = GetObjectType(rootCat, typeName, true);
      if (category == null)  throw new NullReferenceException("Category with name " + typeName + " is not found");
      return category;
    }

    /// <summary>
    /// Wraps the search and throws NullReferenceException instead of returning null when no match
    /// is found.
    /// </summary>
    private LpObjectType GetObjectType(LpObjectType parentObjectType, string name, bool rootTypes = false)
    {
      var objectType = GetLpObjectType(parentObjectType, name, rootTypes);
      if (objectType == null) throw new NullReferenceException("Type with name " + name + " is not found");
      return objectType;
    }

    /// <summary>
    /// At each level, looks first for an exact, case-sensitive name among the direct children, then
    /// recurses into each child in order. For example, with children [A containing X, X], a search
    /// for X returns the direct X. With rootTypes set, the recursion is skipped.
    /// </summary>
    private LpObjectType GetLpObjectType(LpObjectType parentObjectType, string name, bool rootTypes = false)
    {
      if (parentObjectType.items != null && parentObjectType.items.Any())
      {
        foreach (var objectType in parentObjectType.items)
        {
          if (objectType.name == name)
            return objectType;
        }
        if (rootTypes)
          return null;
        foreach (var objectType in parentObjectType.items)
        {
          // The recursive call leaves rootTypes false, so the search goes to any depth below the
          // top level.
          var foundType = GetLpObjectType(objectType, name);
          if (foundType != null)
            return foundType;
        }
      }
      return null;
    }

    /// <summary>
    /// Succeeds only when exactly one sync-prefixed attribute has this name; with none or several
    /// it returns false and an empty known id.
    /// </summary>
    public bool TryGetCustomAttributeKnownIdByName(string name, out string knownId)
    {
      knownId = string.Empty;

      _attNameToCustomAttributes.TryGetValue(name, out var attributes);

      // A missing name leaves attributes null, so the null-conditional count is null, which is not
      // 1, and the method returns false.
      if (attributes?.Count != 1)
        return false;

      knownId = attributes.First().knownId;
      return true;
    }
  }
}
