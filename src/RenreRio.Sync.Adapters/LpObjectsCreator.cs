/*
 * Turns a BaseObject into JSON for a new remote object and creates it through the workplace
 * adapter, passing along the object's BIM elements, then returns the new id. The JSON starts as a
 * deep copy of a template's values. The name, each matching attribute value, view points and,
 * optionally, a BIM reference are then written over it. The template is built on the first Create
 * call unless one is supplied, and is reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Adapters
{
  /// <summary>
  /// Use "CyraliaObjectCreator" instead
  /// </summary>
  [Obsolete("Use \"CyraliaObjectCreator\" instead")]
  public class LpObjectsCreator: ILpObjectsCreator
  {
    private IRenreRioWorkplaceAdapter _workplaceAdapter;
    private readonly LpMetadata _metadata;
    private readonly ProjectLinkSettings _linkSettings;
    public string CategoryName { get; }
    public string TypeName { get; }
    public int CategoryId { get; }
    public int TypeId { get; }
    private LpObjectTemplate _objectTemplate;
    /// <summary>
    /// When true, the settings' BIM reference is written into the object JSON.
    /// </summary>
    private bool _linkToBim;

    public LpObjectsCreator(IRenreRioWorkplaceAdapter workplaceAdapter,
      ProjectLinkSettings linkSettings, 
      string categoryName,
      string typeName, 
      bool linkToBim = false)
    {
      // The value -1 marks the ids as unset, so Create resolves the template by names.
      CategoryId = -1;
      TypeId = -1;

      CategoryName = categoryName;
      TypeName = typeName;
      _linkToBim = linkToBim;

      _workplaceAdapter = workplaceAdapter;
      _linkSettings = linkSettings;
      _metadata = new LpMetadata();
    }

    public LpObjectsCreator(IRenreRioWorkplaceAdapter workplaceAdapter,
      ProjectLinkSettings linkSettings,
      int categoryId,
      int typeId,
      bool linkToBim = false)
    {
      CategoryId = categoryId;
      TypeId = typeId;
      _linkToBim = linkToBim;

      _workplaceAdapter = workplaceAdapter;
      _linkSettings = linkSettings;
      _metadata = new LpMetadata();
    }

    /// <summary>
    /// With a template supplied, Create builds none; the ids keep their default of zero.
    /// </summary>
    public LpObjectsCreator(IRenreRioWorkplaceAdapter workplaceAdapter,
      ProjectLinkSettings linkSettings,
      LpObjectTemplate objectTemplate,
      bool linkToBim= false)
    {
      _workplaceAdapter = workplaceAdapter;
      _linkSettings = linkSettings;
      _objectTemplate = objectTemplate;
      _linkToBim = linkToBim;
      _metadata = new LpMetadata();

    }

    public long Create(BaseObject baseObject)
    {
      if (_objectTemplate == null)
      {
        // A negative value in either id makes Create resolve by names; otherwise the ids are used
        // directly.
        if(CategoryId<0 || TypeId<0) _objectTemplate = new LpObjectTemplate(_workplaceAdapter, CategoryName, TypeName);
        else _objectTemplate = new LpObjectTemplate(_workplaceAdapter, CategoryId, TypeId);
      }
      
      var result = _workplaceAdapter.CreateObject(ObjectToCreateToJson(baseObject), baseObject.BimElements
      );

      // Reads the new object's id as a long from the "id" property of the adapter's response.
      return result["id"].Value<long>();
    }

    private JObject ObjectToCreateToJson(BaseObject baseObject)
    {
      var jsonValues = _objectTemplate.TemplateAsJson;
      if(jsonValues == null) throw new NullReferenceException(baseObject.Name + " template is null");
      // A blank name leaves the template's default name in place.
      if (!string.IsNullOrWhiteSpace(baseObject.Name)) jsonValues[_metadata.Fields.Name] = baseObject.Name;

      foreach (var val in baseObject.Values)
      {
        // Values are applied in order, so a later value for the same key overwrites an earlier
        // one.
        SetAttributeValue(jsonValues, val.Value);
      }

      if (baseObject is IViewPoints viewPointsObject)
        SetViewPoints(jsonValues, viewPointsObject.ViewPoints);

      if(_linkToBim) SetBimReference(jsonValues);
      return jsonValues;
    }

    private void SetBimReference(JObject jsonValues)
    {
      var bimRef = jsonValues[_metadata.Fields.BimRef];
      // Replaces the value only when the template already has the BIM reference field and the
      // configured reference is positive.
      if (bimRef != null && _linkSettings.BimRef > 0) jsonValues[_metadata.Fields.BimRef] = _linkSettings.BimRef;
    }

    private void SetViewPoints(JObject jsonValues, List<ViewPoint> viewPoints)
    {
      // An empty list leaves the template's view point value unchanged.
      if (!viewPoints.Any()) return;

      var key = _objectTemplate.GetAttributeKey(_metadata.AttributesKnownIds.ViewPoints);
      if (string.IsNullOrWhiteSpace(key)) return;

      var jViewPoints = jsonValues[key];
      if (jViewPoints == null) return;

      // Joins each view point's string form with commas inside brackets, e.g. two points p1 and p2
      // give "[p1,p2]", and stores the result as a string rather than a JSON array.
      var formattedViewPoints = "[" + string.Join(",", viewPoints) + "]";

      jsonValues[key] = formattedViewPoints;
    }

    private void SetAttributeValue(JObject jsonValues, IValue value)
    {
      // Values whose name is marked non-unique are skipped.
      if (value.NameIsNonUnique) return;

      string knownId = value.KnownId;
      if (string.IsNullOrWhiteSpace(knownId))
      {
        // Without a known id, falls back to the single sync-prefixed attribute with the same
        // display name, and skips the value when none or several match.
        if (!_objectTemplate.TryGetCustomAttributeKnownIdByName(value.DisplayName, out knownId)) return;
      }

      // The attribute stays null when the known id is not indexed; the empty-key return below then
      // stops before dataType is read.
      _objectTemplate.GetAttributeByKnownId(knownId, out var attribute);
      var key = _objectTemplate.GetAttributeKey(knownId);

      if (string.IsNullOrWhiteSpace(key)) return;
      var jValue = jsonValues[key];
      // Only keys already present in the template are written, so values with no matching template
      // field are dropped.
      if (jValue == null) return;

      switch (value.ValueType)
      {
        case ValueType.Int:
          jsonValues[key] = value.ValueAsInt();
          break;
        case ValueType.Long:
          jsonValues[key] = value.ValueAsLong();
          break;
        case ValueType.String:
          // String values are reshaped by the attribute's data type: for 3 only the date part is
          // kept, for 4 the value is converted to UTC. A string that does not parse leaves the
          // template value as it was.
          switch (attribute.dataType)
          {
            case 3:
              if (DateTime.TryParse(value.ValueAsString(), out var date)) jsonValues[key] = date.Date.ToFormattedString();
              break;
            case 4:
              if (DateTime.TryParse(value.ValueAsString(), out var dateUtc)) jsonValues[key] = dateUtc.ToUniversalTime().ToFormattedString();
              break;
            default: jsonValues[key] = value.ValueAsString();
              break;
          }
          
          break;
        case ValueType.Date:
          // A null date writes a JSON null.
          jsonValues[key] = value.ValueAsDate()?.ToFormattedString();
          break;
        case ValueType.DateTime:
          jsonValues[key] = value.ValueAsDateTime()?.ToUniversalTime().ToFormattedString();
          break;
        case ValueType.Double:
          jsonValues[key] = value.ValueAsDouble();
        break;
        case ValueType.Boolean:
          jsonValues[key] = value.ValueAsBool();
          break;
        // Any value type not listed throws, naming the type and the attribute.
        default:
          var message = $"Value type {value.ValueType} is not processed. Attribute name: {value.Name}";
          throw new ArgumentOutOfRangeException(message);
      }
    }
  }

}
