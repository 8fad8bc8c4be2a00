/*
 * Builds a specialization dictionary record from named values, exposing its short name, full name
 * and code, and keys the record by its code. MetadataSpecialization lists the three expected key
 * ids with empty-string defaults, and the record constructor validates its values against them
 * before computing Key.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    public class Specialization : BaseObject, ILpDictionaryRecord
    {
        private MetadataSpecialization _metaData;

        public string Key { get; }

        /// <summary>
        /// Each accessor looks up the entry through the key id held in the metadata object, so the
        /// metadata must be created before any of these is read.
        /// </summary>
        public string ShortName => _values[_metaData.ShortName].ValueAsString();

        public string FullName => _values[_metaData.FullName].ValueAsString();

        public string SpecializationCode => _values[_metaData.SpecializationCode].ValueAsString();

        public Specialization(List<IValue> values)
        {
            _metaData = new MetadataSpecialization();
            // Duplicate Names in the input make ToDictionary throw, so each name may appear only
            // once.
            _values = values.ToDictionary(x => x.Name, y => y);
            _metaData.ValidateKeys(_values);
            // Unlike Manufacturer, whose Key is its short name, this record is keyed by its
            // specialization code; the value is captured once here.
            Key = SpecializationCode;
        }
    }

    /// <summary>
    /// Метадані для спеціалізації
    /// </summary>
    public sealed class MetadataSpecialization : MetadataBase
    {
        public string ShortName { get; private set; }
        public string FullName { get; private set; }
        public string SpecializationCode { get; private set; }

        public MetadataSpecialization()
        {
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            _keys.AddRange(new List<string>
            {
                (ShortName = _knownIds.DictionarySpecializationShortName),
                (FullName = _knownIds.DictionarySpecializationFullName),
                (SpecializationCode = _knownIds.DictionarySpecializationCode)
            });
        }

        protected override void SetDefaultValues()
        {
            new List<IValue>
            {
                Value.CreateDefault("ShortName", string.Empty, _knownIds.DictionarySpecializationShortName, ValueType.String),
                Value.CreateDefault("FullName", string.Empty, _knownIds.DictionarySpecializationFullName, ValueType.String),
                Value.CreateDefault("SpecializationCode", string.Empty, _knownIds.DictionarySpecializationCode, ValueType.String)
            }.ForEach(x => _defaultValues.Add(x.Name, x));
        }
    }
}
