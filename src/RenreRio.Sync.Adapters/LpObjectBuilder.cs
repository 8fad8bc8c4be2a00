/*
 * Reads objects from the workplace as JSON and turns them into IBaseObject instances whose values
 * are typed by an object template. Each builder caches templates by object type id. The
 * type-specific constructors fill one entry up front, and GetObjectTemplate fills the rest on
 * demand, so objects of the same type share one template. CreateBuilder adds a second cache: whole
 * builders are kept in the process-wide MemoryCache, keyed by server url and type id, with an
 * absolute expiry. Building an object fetches its JSON, resolves the template from the JSON's type
 * id, converts each known attribute into an IValue, and constructs the result.
 */
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using System;
using System.Collections.Generic;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Sync.Adapters.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System.Linq;
using Newtonsoft.Json.Linq;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Adapters
{
    /// <summary>
    /// Fabric which can create object
    /// </summary>
    public class LpObjectBuilder : ILpObjectBuilder
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly JsonHelper _jsonHelper;

        /// <summary>
        /// Keyed by object type id. It is never cleared, so a template lives as long as its
        /// builder.
        /// </summary>
        private readonly Dictionary<long, ICyraliaObjectTemplate> _cyraliaObjectTemplates = new Dictionary<long, ICyraliaObjectTemplate>();
        private readonly ICyraliaObjectTemplateBuilder _objectTemplateBuilder;

        public LpObjectBuilder(IRenreRioWorkplaceAdapter workplaceAdapter, ICyraliaObjectTemplateBuilder objectTemplateBuilder)
        {
            this._workplaceAdapter = workplaceAdapter;
            this._objectTemplateBuilder = objectTemplateBuilder;
            this._jsonHelper = new JsonHelper();
        }

        /// <summary>
        /// The template is built inside the constructor, so constructing this builder already calls
        /// the workplace and fails if the type cannot be built.
        /// </summary>
        public LpObjectBuilder(IRenreRioWorkplaceAdapter workplaceAdapter, long typeId)
        {
            this._workplaceAdapter = workplaceAdapter;
            var objectTemplateBuilder = new CyraliaObjectTemplateBuilder(workplaceAdapter);
            this._objectTemplateBuilder = objectTemplateBuilder;
            var objectTemplate = objectTemplateBuilder.Build(typeId);
            this._cyraliaObjectTemplates.Add(typeId, objectTemplate);

            this._jsonHelper = new JsonHelper();
        }

        /// <summary>
        /// The template is found by category and type name, but stored under the id of the type it
        /// resolves to, so later lookups by object type id hit it.
        /// </summary>
        public LpObjectBuilder(IRenreRioWorkplaceAdapter workplaceAdapter, string categoryName, string typeName)
        {
            this._workplaceAdapter = workplaceAdapter;
            var objectTemplateBuilder = new CyraliaObjectTemplateBuilder(workplaceAdapter);
            this._objectTemplateBuilder = objectTemplateBuilder;
            var objectTemplate = objectTemplateBuilder.Build(categoryName, typeName);
            this._cyraliaObjectTemplates.Add(objectTemplate.ObjectType.Id, objectTemplate);

            this._jsonHelper = new JsonHelper();
        }

        /// <summary>
        /// Returns object builder from cache for specified workplace, else creates new builder
        /// </summary>
        /// <param name="typeId">Object type id</param>
        public static LpObjectBuilder CreateBuilder(IRenreRioWorkplaceAdapter workplaceAdapter, long typeId)
        {
            var cache = System.Runtime.Caching.MemoryCache.Default;
            // For type 42 the key is "<server url>|LpObjectBuilder|42", so two servers with the
            // same type id get separate builders.
            string cacheKey = $"{workplaceAdapter.CurrentServerUrl}|{nameof(LpObjectBuilder)}|{typeId}";

            // A missing or expired entry gives null, and so does an entry of another type because
            // of the as cast. Either case builds a new builder.
            var builder = cache[cacheKey] as LpObjectBuilder;
            if (builder == null)
            {
                builder = new LpObjectBuilder(workplaceAdapter, typeId);
                // Expiry is absolute, counted in seconds from insertion, so a builder is replaced
                // after that time even while it is in use. A cached builder keeps the adapter
                // passed in by the first call for its key.
                var policy = new System.Runtime.Caching.CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(Settings.Default.LpObjectCacheExpiration), };
                cache.Set(cacheKey, builder, policy);
            }

            return builder;
        }

        public List<T> BuildObjects<T>(JArray objectsAsJson) where T : BaseObject
        {
            var objs = new List<T>();

            return objs;
        }

        public List<T> BuildObjectsByAttribute<T>(IBaseObject baseObject, string attributeKnownId) where T : IBaseObject
        {
            var cyraliaJson = this._workplaceAdapter.GetObject(baseObject.CyraliaObjectId);
            var jsonHelper = new JsonHelper();
            var cyraliaObject = jsonHelper.DeSerialize<CyraliaObjectDto>(cyraliaJson.ToString());
            // Attributes are matched by exact, case-sensitive known id.
            var cyraliaObjectAttribute = cyraliaObject.attributes.FirstOrDefault(x => x.knownId == attributeKnownId);
            if (cyraliaObjectAttribute == null) throw new ArgumentException($"Can't find attribute with knownId {attributeKnownId} in the type {baseObject.CyraliaTypeName}");

            IEnumerable<int> objectsIds = cyraliaObjectAttribute.relationValue.values.Select(x => x.id);

            var results = new List<T>();
            // Each related id costs its own workplace reads. The first failure stops the loop and
            // is rethrown with that id, so no partial list is returned.
            foreach (var objectId in objectsIds)
            {
                try
                {
                    var obj = this.BuildObject<T>(objectId);
                    results.Add(obj);
                }
                catch (Exception e)
                {
                    throw new Exception($"Could not build the object {objectId}", e);
                }
            }

            return results;
        }

        public T BuildObject<T>(long id) where T : IBaseObject
        {
            List<IValue> objectValues;
            var objectTemplate = this.GetObjectTemplate(id, out objectValues);
            // T needs a public constructor taking the value list and the template, or Activator
            // throws at run time. This overload sets Id, while the non-generic one sets
            // CyraliaObjectId.
            var cyraliaObject = (T)Activator.CreateInstance(typeof(T), objectValues, objectTemplate);
            cyraliaObject.Id = id;

            return cyraliaObject;
        }

        public IBaseObject BuildObject(long id)
        {
            List<IValue> objectValues;
            var objectTemplate = this.GetObjectTemplate(id, out objectValues);
            var cyraliaObject = new BaseObject(objectValues, objectTemplate) { CyraliaObjectId = id };

            return cyraliaObject;
        }

        private ICyraliaObjectTemplate GetObjectTemplate(long objectId, out List<IValue> values)
        {
            // The object JSON must be fetched first because the template is chosen by the type id
            // it contains.
            var cyraliaObject = GetCyraliaObjectDto(objectId);
            ICyraliaObjectTemplate cyraliaObjectTemplate;
            // On a cache miss the template is built once and stored, and every later object of
            // that type reuses it.
            if (!this._cyraliaObjectTemplates.TryGetValue(cyraliaObject.objectTypeId, out cyraliaObjectTemplate))
            {
                cyraliaObjectTemplate = this._objectTemplateBuilder.Build(cyraliaObject.objectTypeId);
                this._cyraliaObjectTemplates.Add(cyraliaObject.objectTypeId, cyraliaObjectTemplate);
            }

            values = GetObjectValues(cyraliaObject, cyraliaObjectTemplate);

            return cyraliaObjectTemplate;
        }

        private CyraliaObjectDto GetCyraliaObjectDto(long objectId)
        {
            var cyraliaJson = this._workplaceAdapter.GetObject(objectId);
            var cyraliaObject = this._jsonHelper.DeSerialize<CyraliaObjectDto>(cyraliaJson.ToString());

            return cyraliaObject;
        }

        private List<IValue> GetObjectValues(CyraliaObjectDto cyraliaObject, ICyraliaObjectTemplate cyraliaObjectTemplate)
        {
            var values = new List<IValue>();
            foreach (var attribute in cyraliaObject.attributes)
            {
                var attibuteKnownId = attribute.knownId;
                var cyraliaObjectAttribute = cyraliaObjectTemplate.GetCyraliaAttributeByKnownId(attibuteKnownId);
                // Attributes that the template lacks are dropped, so the resulting values cover
                // only attributes known to both.
                if (cyraliaObjectAttribute == null) continue;

                var attributeValue = attribute.value;
                // A single relation becomes its first related id as a string, or null if there is
                // none. Multiple relations become a comma-joined list: ids 5 and 9 give "5,9", and
                // none gives an empty string. All other types keep the raw value.
                if (cyraliaObjectAttribute.DataType == ValueType.Relation) attributeValue = attribute?.relationValue?.values?.FirstOrDefault()?.id.ToString();
                else if (cyraliaObjectAttribute.DataType == ValueType.RelationMultiple) attributeValue = string.Join(",", (attribute.relationValue?.values)?.Select(v => v.id.ToString()) ?? Enumerable.Empty<string>());

                // The known id serves as both name and known id, and a value is optional exactly
                // when its template attribute is not required.
                IValue cyraliaValue = Value.Create(attibuteKnownId, attributeValue, attibuteKnownId, !cyraliaObjectAttribute.IsRequired, cyraliaObjectAttribute.DataType);
                values.Add(cyraliaValue);
            }

            return values;
        }
    }
}
