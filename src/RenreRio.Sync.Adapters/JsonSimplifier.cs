/*
 * Flattens a JSON object of attribute values in place, using an array of attribute descriptors
 * whose field names come from LpMetadata. Each descriptor adds its code to a set and reduces the
 * matching value by data type: file values are dropped, references become their id, counters
 * become their value, employee lists become comma-separated ids, and scalar types are kept. A
 * final pass removes every key that no descriptor names and reduces any remaining object value to
 * its id.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Model;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters
{

    /// <summary>
    /// Обработка значений атрибутов
    /// </summary>
    public class JsonSimplifier
    {
        /// <summary>
        ///     Метаданные
        /// </summary>
        private readonly LpMetadata _metadata;


        /// <summary>Конструктор
        /// </summary>
        public JsonSimplifier()
        {
            // Every field name used below (id, value, type, attribute code and data type) comes
            // from this instance.
            _metadata = new LpMetadata();
        }

        /// <summary>
        ///     Упрощение Json. Приведение в более плоский вид
        /// </summary>
        public void SimplifyJson(JObject values, JArray attributes)
        {
            var attrsMetadataFields = _metadata.AttributeFields;
            // The type value must be an object: {"type":{"id":5}} becomes "type":5.
            if (values[_metadata.Fields.Type] != null)
            {
                values[_metadata.Fields.Type] = values[_metadata.Fields.Type][_metadata.Fields.Id];
            }
            var hashAttrCodes = new HashSet<string>();
            foreach (var attr in attributes)
            {
                if (attr == null) continue;
                var attributeCode = attr[attrsMetadataFields.Field].Value<string>();
                hashAttrCodes.Add(attributeCode);
                // The integer is cast to the enum, so a number that matches no listed case reaches
                // default and its value is removed.
                var attributeType = (AttributeDataType)attr[attrsMetadataFields.DataType].Value<int>();
                if (attributeType == AttributeDataType.Files)
                    values.Remove(attributeCode);
                // The indexer returns null only for an absent key, so attributes missing from
                // values are skipped.
                if (values[attributeCode] == null)
                    continue;

                var valueToken = values[attributeCode];
                switch (attributeType)
                {
                    case AttributeDataType.EmployeeList:
                        // An array such as [{"id":3},{"id":7}] becomes the string "3,7".
                        values[attributeCode] = valueToken == null
                        ? string.Empty
                        : string.Join(",", valueToken.Values<JObject>().Select(x => x[_metadata.Fields.Id].Value<int>()));
                        break;
                    case AttributeDataType.ListOfValues:
                    case AttributeDataType.DepartmentRef:
                    case AttributeDataType.EmployeeRef:
                    case AttributeDataType.Relation:
                    case AttributeDataType.ObjectType:
                    case AttributeDataType.EmployeeGroupRef:
                        {
                            // Only object values are reduced, so {"id":12,"name":"x"} becomes 12
                            // and a value that is already scalar stays as it is.
                            if (valueToken != null && valueToken.Type == JTokenType.Object)
                                values[attributeCode] = valueToken[_metadata.Fields.Id];
                        }
                        break;
                    case AttributeDataType.Counter:
                        // A counter object without a value field is left alone here; the final
                        // pass reduces it to its id.
                        if (valueToken != null && valueToken.Type == JTokenType.Object && valueToken[_metadata.Fields.Value] != null)
                            values[attributeCode] = valueToken[_metadata.Fields.Value];
                        break;
                    case AttributeDataType.Boolean:
                    case AttributeDataType.Integer:
                    case AttributeDataType.Float:
                    case AttributeDataType.Date:
                    case AttributeDataType.DateTime:
                    case AttributeDataType.SingleText:
                    case AttributeDataType.MultiLineText:
                    case AttributeDataType.RichFormatText:
                    case AttributeDataType.Url:
                    case AttributeDataType.Files:
                    case AttributeDataType.DocumentResolutionFiles:
                    case AttributeDataType.Progress:
                        break;
                    // Data types not listed above are removed.
                    default:
                        values.Remove(attributeCode);
                        break;
                }
            }

            // Keys are collected first and removed afterwards so the object's set of keys is not
            // changed while it is being enumerated.
            var removedKeys = new List<string>();

            ///Обработка некорректных, не имеющих пары значений
            foreach (var item in values)
            {
                if (!hashAttrCodes.Contains(item.Key))
                    removedKeys.Add(item.Key);
                else
                if (item.Value.Type == JTokenType.Object) values[item.Key] = item.Value[_metadata.Fields.Id];
            }

            foreach (var key in removedKeys)
            {
                values.Remove(key);
            }
        }
    }
}
