/*
 * Named collection of records looked up by their Key, which also carries its own attribute values
 * like any BaseObject.
 */
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Model
{
    public class LpDictionary<T> : BaseObject, ILpDictionary<T> where T : class, ILpDictionaryRecord
    {
        private readonly Dictionary<string, T> _records;

        public T this[string index]
        {
            // A missing key returns null instead of throwing; the setter adds a record or replaces
            // an existing one.
            get => _records.TryGetValue(index, out var result) ? result : null;
            set => _records[index] = value;
        }

        public List<T> GetAllRecords() => _records.Values.ToList();

        public LpDictionary(IEnumerable<IValue> values, IEnumerable<T> records)
        {
            // Replaces the dictionary built by the base constructor, dropping its defaults and its
            // case-insensitive comparison. Duplicate names or record keys make ToDictionary throw.
            _values = values.ToDictionary(x => x.Name, y => y);
            _records = records.ToDictionary(x => x.Key, y => y);
        }
    }
}
