/*
 * Builds a manufacturer dictionary record from named values and uses its short name as the record
 * key. MetadataManufacturer supplies the single expected key id and a matching empty-string
 * default.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    public class Manufacturer: BaseObject, ILpDictionaryRecord
    {
        private MetadataManufacturer _metaData;

        public string Key { get; }

        public string ShortName => _values[_metaData.ShortName].ValueAsString();

        public Manufacturer(List<IValue> values)
        {
            _metaData = new MetadataManufacturer();
            // ToDictionary indexes the values by Name and throws if two values share a name.
            _values = values.ToDictionary(x => x.Name, y => y);
            _metaData.ValidateKeys(_values);
            // Key is read once after validation and is not recomputed if the stored short name
            // later changes.
            Key = ShortName;
        }
    }

    public sealed class MetadataManufacturer: MetadataBase
    {
        public string ShortName { get; private set; }

        public MetadataManufacturer()
        {
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            _keys.AddRange(new List<string>
            {
                (ShortName = _knownIds.DictionaryManufacturerShortName)
            });
        }

        protected override void SetDefaultValues()
        {
            new List<IValue>
            {
                Value.CreateDefault("ShortName", string.Empty, _knownIds.DictionaryManufacturerShortName, ValueType.String)
            }.ForEach(x => _defaultValues.Add(x.Name, x));
        }
    }
}
