/*
 * Describes the setting keys an object type expects and a typed default for each. The constructor
 * fills _keys and _defaultValues with the shared base entries. Derived classes append their own
 * entries in SetKeys and SetDefaultValues, calling them from their own constructors because this
 * constructor does not. ValidateKeys then completes a settings dictionary from those defaults and
 * rejects values of the wrong type, while GetDefaultValues hands out cloned defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenreRio.Plugin.Sdk.Abstract.Value;
using Value = RenreRio.Sync.Model.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model;

[Obsolete("Deprecated, use known identifiers instead")]
public class MetadataBase
{
    protected List<string> _keys;
    protected Dictionary<string, IValue> _defaultValues;
    protected readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;

    [Obsolete("Deprecated, use knownid instead")]
    public string Name { get; protected set; }
    [Obsolete("Deprecated, use knownid instead")]
    public string Id { get; protected set; }
    [Obsolete("Deprecated, use knownid instead")]
    public string UniqueId { get; protected set; }

    [MetaDataSettingsType("Bim")]
    public string BimRef { get; protected set; }

    [MetaDataSettingsType("Bim")]
    public string BimName { get; protected set; }

    public string ParentId { get; protected set; }

    public string Type { get; set; }

    public string CyraliaObjectId { get; set; }

    [MetaDataSettingsType("Project")]
    public string ProjectName { get; private set; }
    [MetaDataSettingsType("ProjectTask")]
    public string TaskTypeName { get; protected set; }
    
    [MetaDataSettingsType("Building")]
    public string BuildingName { get; protected set; }
    
    [MetaDataSettingsType("Building")]
    public string BuildingId { get; protected set; }

    public MetadataBase()
    {
        _knownIds = new LpMetadata.LpMetadataAttributesKnownIds();
        SetBaseKeys();
        SetBaseDefaultValues();
    }

    private void SetBaseKeys()
    {
        // Each assignment inside the list both sets the property to its key string and yields that
        // string, so after this runs Name holds "Name", Id holds "id", and so on.
        _keys = new List<string>
            {
                (Name = "Name"),
                (Id = "id"),
                (UniqueId = "Unique Id"),
                (CyraliaObjectId = "RenreRio object Id"),
                (BimRef = "BimRef"),
                (BimName = "BimName"),
                (Type = "Type"),
                (ProjectName = "ProjectName"),
                (TaskTypeName = "TaskTypeName"),
                (BuildingName = "BuildingName"),
                (BuildingId = "BuildingId"),
            };
    }

    private void SetBaseDefaultValues()
    {
        // Entries are keyed by each value's Name, so a duplicate name makes ToDictionary throw;
        // Type is the one relation value, defaulting to -1 under the object-type known id.
        _defaultValues = new List<IValue>()
            {
                Value.CreateDefault("Name", string.Empty),
                Value.CreateDefault("ProjectName", string.Empty),
                Value.CreateDefault("TaskTypeName", string.Empty),
                Value.CreateDefault("Unique Id", string.Empty),
                Value.CreateDefault("RenreRio object Id", 0L),
                Value.CreateDefault("BimRef", -1L),
                Value.CreateDefault("BimName", string.Empty),
                Value.Create("Type", -1, _knownIds.CyraliaObjectType, false, ValueType.Relation),
                Value.CreateDefault("BuildingName", string.Empty),
                Value.CreateDefault("BuildingId", -1L),
                Value.CreateDefault("id", 0L)
            }.ToDictionary(x => x.Name, y => y);
    }

    protected virtual void SetKeys()
    {
    }

    protected virtual void SetDefaultValues()
    {
    }

    public Dictionary<string, IValue> GetDefaultValues()
    {
        // The constructor already sets _defaultValues, so this rebuild runs only if the field is
        // null by the time this is called.
        if (_defaultValues == null)
        {
            SetBaseDefaultValues();
            SetDefaultValues();
        }

        // Returns a new dictionary whose values come from Clone, so adding or removing entries in
        // it does not change _defaultValues.
        return _defaultValues.ToDictionary(x => x.Key, y => y.Value.Clone(y.Value));
    }

    public void ValidateKeys(IDictionary<string, IValue> settings)
    {
        var message = new StringBuilder();
        var hasErrors = false;
        foreach (var key in _keys)
        {
            // Every key in _keys needs an entry in _defaultValues; a key without one makes this
            // indexer throw KeyNotFoundException.
            var defaultValue = _defaultValues[key];
            // A missing key is filled with the stored default object itself, not a Clone result,
            // and is added straight into the caller's dictionary.
            if (!settings.ContainsKey(key)) settings.Add(key, defaultValue);
            else
            {
                var value = settings[key];
                if (!value.ValueType.Equals(defaultValue.ValueType))
                {
                    message.AppendLine("Property " + value.Name + " has type " + (value.ValueType).ToString() +
                                       ", must be " +
                                       (defaultValue.ValueType).ToString());
                    hasErrors = true;
                }
            }
        }

        // The throw comes after the loop, so one ArgumentException lists every mismatched
        // property, one per line.
        if (hasErrors) throw new ArgumentException(message.ToString());
    }
}
