/*
 * Keeps an object's attributes as IValue entries in a name-keyed dictionary, and exposes typed
 * properties that read and write those entries through GetPropertyValue and SetPropertyValue. Each
 * lookup tries the known-id key first and the metadata key second. The parameterless constructor
 * seeds default entries, while the list constructors merge the supplied values through SetValues,
 * updating an existing entry in place and adding any new one. Derived classes add their own
 * default entries in their constructors, after the base constructor has built the dictionary. The
 * object also carries BIM element ids, an optional parent link and a sync id copied out of one of
 * its values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public partial class BaseObject : IBaseObject
    {
        /// <summary>
        /// The attribute dictionary is the only data member, so data-contract serialization writes
        /// the values but none of the metadata helpers or plain properties.
        /// </summary>
        [DataMember]
        protected IDictionary<string, IValue> _values;

        protected readonly MetadataBase _metadataBase;
        protected readonly LpMetadata _lpMetadata;
        protected readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;

        /// <summary>
        /// Only AddBimElements adds ids here; readers get copies through BimElements.
        /// </summary>
        private readonly List<string> _bimElements;

        public virtual string Name => GetPropertyValue<string>(_knownIds.Name, _metadataBase.Name,string.Empty);

        public virtual long Id
        {
            // Id and CyraliaObjectId use the same two keys, so writing either one changes what
            // both return.
            get => GetPropertyValue<long>(_knownIds.CyraliaObjectId, _metadataBase.CyraliaObjectId, 0);
            set => SetPropertyValue(_knownIds.CyraliaObjectId, _metadataBase.CyraliaObjectId, value, false, ValueType.Int);
        }

        /// <summary>
        /// Only the known-id key is passed, so there is no metadata fallback and a missing entry
        /// gives null.
        /// </summary>
        public DateTime? DateCreated => GetPropertyValue<DateTime?>(_knownIds.DateCreation, null);

        public DateTime? DateArchived => GetPropertyValue<DateTime?>(_knownIds.DateArchived, null);

        public long CyraliaObjectId
        {
            get => GetPropertyValue<long>(_knownIds.CyraliaObjectId, _metadataBase.CyraliaObjectId, 0);
            set => SetPropertyValue(_knownIds.CyraliaObjectId, _metadataBase.CyraliaObjectId, value, false, ValueType.Int);
        }

        public ICyraliaObjectTemplate Template { get; protected set; }

        public virtual string UniqueId { get => GetPropertyValue<string>(_knownIds.Uniqueid, _metadataBase.UniqueId, string.Empty); set => SetPropertyValue(_knownIds.Uniqueid, _metadataBase.UniqueId, value, false, ValueType.String); }

        /// <summary>
        /// A UniqueId made only of whitespace counts as missing.
        /// </summary>
        public bool HasUniqueId => !string.IsNullOrWhiteSpace(UniqueId);

        public bool HasDuplicatesWithSameSyncId { get; set; }

        public virtual IBaseObject Parent { get; set; }
        
        public bool HasParent => Parent != null;

        public string SyncId { get; set; }

        public bool HasBimRelations => _bimElements.Any();

        /// <summary>
        /// Returns a new list each time, so changing it leaves the stored ids untouched.
        /// </summary>
        public List<string> BimElements => _bimElements.ToList();

        public long? BimRef
        {
            // The default of 0 is used only when neither key yields a non-null origin value.
            get => GetPropertyValue<long?>(_knownIds.BimRef, _metadataBase.BimRef, new long?(0));
            set => SetPropertyValue(_knownIds.BimRef, _metadataBase.BimRef, value, false, ValueType.Relation);
        }

        /// <summary>
        /// Only checks whether the metadata key is present, not the value stored under it.
        /// </summary>
        public bool IsIntegratedWithBim => _values.ContainsKey(_metadataBase.BimRef);

        /// <summary>
        /// Copies only the dictionary: the IValue entries are the same objects, so calling Set on
        /// one changes this object.
        /// </summary>
        public Dictionary<string, IValue> Values => _values.ToDictionary(x => x.Key, y => y.Value);

        /// <summary>
        /// The Type entry must exist and hold a long; otherwise the indexer or .Value throws.
        /// </summary>
        public long CyraliaObjectTypeId { get => _values[_metadataBase.Type].ValueAsLong().Value;
            set => _values[_metadataBase.Type].Set<long>(value);
        }

        public string CyraliaCategoryName { get; protected set; }
        public string CyraliaTypeName { get; protected set; }
        public string ValuesAsJson { get; set; }

        public BaseObject()
        {
            _lpMetadata = new LpMetadata();
            _knownIds = _lpMetadata.AttributesKnownIds;
            _metadataBase = new MetadataBase();
            _bimElements = new List<string>();

            // Keys compare without case under the current culture, so "name" and "Name" are the
            // same entry.
            _values = new Dictionary<string, IValue>(StringComparer.CurrentCultureIgnoreCase);
            SetDefaultValues();
        }

        public BaseObject(List<IValue> values, ICyraliaObjectTemplate template)
        {
            _lpMetadata = new LpMetadata();
            _knownIds = _lpMetadata.AttributesKnownIds;
            _metadataBase = new MetadataBase();
            _bimElements = new List<string>();

            _values = new Dictionary<string, IValue>(StringComparer.CurrentCultureIgnoreCase);
      
            // No default entries are added here; _values holds only what was passed in, and
            // template must be non-null because it is dereferenced below.
            SetValues(values);
            Template = template;

            CyraliaCategoryName = template.ObjectType.CategoryName;
            CyraliaTypeName = template.ObjectType.Name;
        }

        public BaseObject(List<IValue> values)
        {
            _lpMetadata = new LpMetadata();
            _knownIds = _lpMetadata.AttributesKnownIds;
            _metadataBase = new MetadataBase();
            _bimElements = new List<string>();

            _values = new Dictionary<string, IValue>(StringComparer.CurrentCultureIgnoreCase);

            SetValues(values);
        }

        /// <summary>
        /// Attach RenreRio Object Id to the object.
        /// </summary>
        /// <param name="id"> RenreRio Object Id</param>
        public IBaseObject SetCyraliaObjectId(long id)
        {
            CyraliaObjectId = id;
            // Runs after the id is stored and returns this for chaining.
            SetParentIdToChildren();
            return this;
        }

        private void SetParentIdToChildren()
        {
            //no childs in the current object. All child objects such as rooms, levels and equipment are located in the Building object.
        }

        /// <summary>
        /// Search value by valueName and return it
        /// at first search by exact key and if not found will try to search custom value with value name = valueName
        /// </summary>
        public IValue GetValue(string valueName)
        {
            // The exact-key lookup ignores case, but the custom-value fallback compares Name with
            // ==, which is ordinal and case-sensitive.
            _values.TryGetValue(valueName, out var valueModel);

            return valueModel ?? _values
                .Where(x => x.Value.IsCustomForSync && x.Value.Name == valueName)
                .Select(x => x.Value)
                .FirstOrDefault();
        }

        public void AddBimElements(IEnumerable<string> bimElementsIds) => _bimElements.AddRange(bimElementsIds);

        /// <summary>
        /// Set value by value key
        /// </summary>
        /// <typeparam name="T">Value type to convert value</typeparam>
        /// <param name="knownId">Value known id</param>
        /// <param name="value">Value to set</param>
        public IBaseObject SetValue<T>(string knownId, T value)
        {
            // An unknown key is silently ignored and nothing is added.
            if (_values.TryGetValue(knownId, out var val)) val.Set(value);

            return this;
        }

        public void SetSyncId(string syncIdKey)
        {
            var syncIdStr = GetValue(syncIdKey)?.ValueAsString();
            // Thrown both when no value matches the key and when the matching value gives a null
            // string.
            if (syncIdStr == null) throw new ArgumentException($"There is no value with a key {syncIdKey} in the current object");
            SyncId = syncIdStr;
        }

        protected void SetValues(List<IValue> values)
        {
            // A null list is ignored. If a name appears twice, the second value is Set into the
            // first one's instance and no new entry is added.
            values?.ForEach(x =>
            {
                if (_values.ContainsKey(x.Name))
                    _values[x.Name].Set(x);
                else
                    _values.Add(x.Name, x);
            });
        }

        private void SetDefaultValues()
        {
            var defaults = new List<IValue>
            {
                Value.CreateDefault("Name", string.Empty, _knownIds.Name, ValueType.Invalid),
                Value.CreateDefault("RenreRio object Id", 0L, _knownIds.CyraliaObjectId, ValueType.Invalid),
                Value.CreateDefault("BimRef", -1L, _knownIds.BimRef, ValueType.Invalid),
                Value.Create("Type", -1, _lpMetadata.AttributesKnownIds.CyraliaObjectType, false, ValueType.Relation, 0)
            };
            // Add throws on a name that is already present, so defaults added by derived classes
            // must use names distinct from these.
            defaults.ForEach(x => _values.Add(x.Name, x));
        }

        protected T GetPropertyValue<T>(string keyByKnownId, T defaultValue) => GetPropertyValue(keyByKnownId, string.Empty, defaultValue);

        /// <summary>
        /// Example: a stored int 5 read as long fails the type test and goes through ChangeType,
        /// giving 5L. For long? the underlying type long is used, so the result is also 5. A value
        /// that cannot be converted makes ChangeType throw.
        /// </summary>
        protected T GetPropertyValue<T>(string keyByKnownId, string keyByMetadata, T defaultValue)
        {
            IValue val = null;
            if (!string.IsNullOrEmpty(keyByKnownId)) _values.TryGetValue(keyByKnownId, out val);
            if (val == null && !string.IsNullOrEmpty(keyByMetadata)) _values.TryGetValue(keyByMetadata, out val);

            var value = val?.GetOriginValue();
            if (value == null) return defaultValue;
            if (value is T typedValue) return typedValue;

            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// canBeNull and valueType matter only when neither key exists and a new entry is created
        /// under the known id, which is used as both key and name.
        /// </summary>
        protected void SetPropertyValue<T>(string keyByKnownId, string keyByMetadata, T value, bool canBeNull, ValueType valueType)
        {
            if (_values.TryGetValue(keyByKnownId, out var val))
            {
                val.Set(value);
            }
            else if (_values.TryGetValue(keyByMetadata, out val))
            {
                val.Set(value);
            }
            else
            {
                _values[keyByKnownId] =
                    Value.Create(keyByKnownId, value, keyByKnownId, canBeNull, valueType, 0);
            }
        }
    }
}
