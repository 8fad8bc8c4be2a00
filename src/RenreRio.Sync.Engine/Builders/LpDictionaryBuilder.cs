/*
 * Loads a named dictionary from the workplace server and turns it into a typed LpDictionary. Build
 * first asks the server for all dictionaries and picks the one whose name matches. It then fetches
 * that dictionary's records and passes them to LpObjectBuilder, and wraps the resulting objects
 * together with the dictionary's id and name.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Engine.Builders
{
    internal class LpDictionaryBuilder
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly LpMetadata _lpMetadata;
        private readonly MetadataBase _baseObjectMetadata;

        public LpDictionaryBuilder(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _lpMetadata = new LpMetadata();
            _workplaceAdapter = workplaceAdapter;
            _baseObjectMetadata = new MetadataBase();
        }

        public LpDictionary<T> Build<T>(string name)
            where T : BaseObject, ILpDictionaryRecord
        {
            // Calls GetDictionaries with an empty JSON body; a null reply is handled the same way
            // as a missing name below.
            var dicts = _workplaceAdapter.ExecuteMethod<List<LpDictionaryDto>>("ObjectTypes//ObjectType", "GetDictionaries", new JObject(), 0, "POST");
            // If several dictionaries share the name, the first one returned is used.
            var lpDict = dicts?.FirstOrDefault(x => x.name == name);
            if (lpDict is null)
                throw new System.NullReferenceException($"Dictionary with name \"{name}\" not found on workplace {_workplaceAdapter.CurrentServerUrl}");            

            var result = _workplaceAdapter.ExecuteMethod("Dictionaries//DictionaryRecord", "GetList",
                new JObject() { { "dictionaryId", lpDict.id } }, 0, "POST");
            
            var objectListBuilder = new LpObjectBuilder(_workplaceAdapter, lpDict.id);
            // Reads the record array from the response field named by LpMetadata.Fields.Items; the
            // builder is scoped to the dictionary id.
            var objList = objectListBuilder.BuildObjects<T>((JArray)result[_lpMetadata.Fields.Items]);

            // Id and Name describe the dictionary itself: they start from defaults of 0 and an
            // empty string, then are set from the server record.
            var dictionaryValues = new List<IValue>()
            {
                Value.CreateDefault(_baseObjectMetadata.Id, 0L).Set(lpDict.id),
                Value.CreateDefault(_baseObjectMetadata.Name, string.Empty).Set(lpDict.name)
            };

            return new LpDictionary<T>(dictionaryValues, objList);
        }
    }
}
