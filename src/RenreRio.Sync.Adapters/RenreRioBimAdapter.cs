/*
 * Turns BIM tasks into generic workplace calls: it creates BIM objects and numbered BIM-version
 * objects from templates, sends and reads element bindings, and fetches model states, toolbar
 * items and root-node info. Most methods build a JObject request body, pass it to
 * _workplaceAdapter.ExecuteMethod with a module name, a method name and an HTTP verb, and map the
 * returned DTOs to SDK model classes. CreateBimVersionObject first reads the latest version number
 * through the object builder, then creates the next version. Session binding checks share an
 * in-memory dictionary: CheckUpdateBindings fills it and IsElementsBindedInCurrentSession reads
 * it.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Template;
using LpBimInfoDto = RenreRio.Sync.Adapters.DtoNew.LpBimInfoDto;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Adapters.Dto.Bim;
using RenreRio.Sync.Adapters.DtoNew;
using RenreRio.Sync.Adapters.Template;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.BimIntegration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Adapters
{
    /// <summary>
    /// The binding cache below lives as long as this instance, so each adapter instance has its own
    /// session state.
    /// </summary>
    public class RenreRioBimAdapter : IRenreRioBimAdapter
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IRenreRioFolderAdapter _renreRioFolderAdapter;
        private readonly ILpObjectBuilder _cyraliaObjectBuilder;
        private readonly IApplication _application;
        /// <summary>
        /// Maps a "bimId_objectId" key to the element id list last confirmed as bound. Only
        /// CheckUpdateBindings writes to it and only IsElementsBindedInCurrentSession reads it.
        /// Entries are overwritten but never removed.
        /// </summary>
        private readonly Dictionary<string, List<string>> _bindedElementsInCurrentSession;

        public IBim CurrentBimModel { get; set; }

        public RenreRioBimAdapter(IRenreRioWorkplaceAdapter workplaceAdapter, IRenreRioFolderAdapter renreRioFolderAdapter, IApplication application,
            ILpObjectBuilder cyraliaObjectBuilder)
        {
            _workplaceAdapter = workplaceAdapter;
            _renreRioFolderAdapter = renreRioFolderAdapter;
            _cyraliaObjectBuilder = cyraliaObjectBuilder;
            _application = application;

            // Starts empty, so IsElementsBindedInCurrentSession returns false for every pair until
            // CheckUpdateBindings records a match.
            _bindedElementsInCurrentSession = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Создание объекта Bim
        /// </summary>
        /// <param name="bimObjectName">Имя Bim объекта</param>
        /// <returns>Id Bim объекта</returns>
        public long CreateBimObject(string bimObjectName)
        {
            // Whitespace-only names are rejected here, before any template request is made.
            if (string.IsNullOrWhiteSpace(bimObjectName))
                throw new ArgumentException("Bim object name is null or empty");

            // A new template builder and a fresh "Bim" template are made on every call. The
            // template supplies both the object type id and the attribute metadata used below.
            var templateBuilder = new CyraliaObjectTemplateBuilder(_workplaceAdapter);
            var bimTemplate = templateBuilder.Build("Bim");
            // The author value is not computed here. It is copied from the template attribute's
            // RelatedObjectValue, so it is whatever the template returns.
            var authorAttribute = bimTemplate.GetCyraliaAttributeByKnownId("author");

            // Author is the only attribute set on a new BIM object. Relation values are passed as
            // lists of strings, even for numeric ids.
            var bimAttributeValues = new List<ObjectAttributeValue>()
            {
                new ObjectAttributeRelationValue
                {
                    AttributeId = authorAttribute.Id,
                    AttributeKnownId = authorAttribute.KnownId,
                    RelationValue = new List<string>{authorAttribute.RelatedObjectValue.ToString()}
                }
            };

            var bimArgs = new CreateLpObjectArgs
            {
                ObjectTypeId = bimTemplate.ObjectType.Id,
                Name = bimObjectName,
                AttributeValues = bimAttributeValues
            };

            // The new object's id comes back from the server and is returned unchanged.
            var bimId = _workplaceAdapter.CreateObject(bimArgs);

            return bimId;
        }

        /// <summary>
        /// Создание объекта версии BIM
        /// </summary>
        /// <param name="bimObjectId">Id BIM объекта</param>
        /// <param name="uploadedFileId">Id загруженного файла на сервер</param>
        public long CreateBimVersionObject(long bimObjectId, long uploadedFileId)
        {
            // Both ids must be at least 1. Zero, the default for long, counts as missing.
            if (bimObjectId < 1)
                throw new ArgumentException($"BimObject id is invalid or default: {bimObjectId}");

            if (uploadedFileId < 1)
                throw new ArgumentException($"Client model file has invalid or default id: {uploadedFileId}");

            var templateBuilder = new CyraliaObjectTemplateBuilder(_workplaceAdapter);
            var bimVersionTemplate = templateBuilder.Build("BimVersion");
            // Returns 0 when the BIM object has no versions yet, so the first version gets number
            // 1.
            var lastBimVersionNumber = GetLastBimVersionNumber(bimObjectId);

            var authorAttribute =
                bimVersionTemplate.GetCyraliaAttributeByKnownId("author");
            // The parentid relation is what links this version to the BIM object given by
            // bimObjectId.
            var parentIdAttribute =
                bimVersionTemplate.GetCyraliaAttributeByKnownId("parentid");
            var bimFileAttribute =
                bimVersionTemplate.GetCyraliaAttributeByKnownId("bimfile");
            var bimVersionNumAttribute =
                bimVersionTemplate.GetCyraliaAttributeByKnownId("bimversionnum");

            // Worked example: if the latest version object holds number 3, the new one gets 4 and
            // is named "Версия 4".
            var bimVersionNum = lastBimVersionNumber + 1;

            // Three relation values (author, parent, file) and one simple value. The version
            // number is stored as text.
            var bimVersionAttributeValues = new List<ObjectAttributeValue>
            {
                new ObjectAttributeRelationValue
                {
                    AttributeId = authorAttribute.Id,
                    AttributeKnownId = authorAttribute.KnownId,
                    RelationValue = new List<string>{authorAttribute.RelatedObjectValue.ToString()}
                },
                new ObjectAttributeRelationValue
                {
                    AttributeId = parentIdAttribute.Id,
                    AttributeKnownId = parentIdAttribute.KnownId,
                    RelationValue = new List<string>{bimObjectId.ToString()}
                },
                new ObjectAttributeRelationValue
                {
                    AttributeId = bimFileAttribute.Id,
                    AttributeKnownId = bimFileAttribute.KnownId,
                    RelationValue = new List<string>{uploadedFileId.ToString()}
                },
                new ObjectAttributeSimpleValue
                {
                    AttributeId = bimVersionNumAttribute.Id,
                    AttributeKnownId = bimVersionNumAttribute.KnownId,
                    Value = bimVersionNum.ToString()
                }
            };

            var bimVersionArgs = new CreateLpObjectArgs
            {
                ObjectTypeId = bimVersionTemplate.ObjectType.Id,
                Name = $"Версия {bimVersionNum}",
                AttributeValues = bimVersionAttributeValues
            };

            // Returns the id of the new version object.
            return _workplaceAdapter.CreateObject(bimVersionArgs);
        }

        /// <summary>
        /// The request shape depends on the id type. ObjectId ids are parsed to numbers, while
        /// Revit ids are sent as strings together with an idType field. The state is always sent as
        /// 0.
        /// </summary>
        public void UpdateBindings(long bimId, long cyraliaObjectId, BimElementIdType bimElementIdType, IEnumerable<string> bimModelElementIds)
        {
            JObject requestBody;
            switch (bimElementIdType)
            {
                case BimElementIdType.ObjectId:
                    requestBody = new JObject()
                    {
                        {"objectId", cyraliaObjectId},
                        {"state", 0},
                        {"bimId", bimId},
                        {"bimElements", new JArray(bimModelElementIds.Select(long.Parse))}
                    };
                    break;
                case BimElementIdType.RevitExportId:
                case BimElementIdType.RevitUniqueId:
                    requestBody = new JObject()
                    {
                        {"objectId", cyraliaObjectId},
                        {"state", 0},
                        {"bimId", bimId},
                        {"bimElements", new JArray(bimModelElementIds)},
                        {"idType", (int) bimElementIdType}
                    };
                    break;
                default:
                    // Any other enum value fails before a request is made.
                    throw new ArgumentOutOfRangeException();
            }

            // The module is "bim_integration" and the method is "binding/update", sent as a POST
            // with 0 as the fourth argument.
            _workplaceAdapter.ExecuteMethod("bim_integration", "binding/update", requestBody, 0, "POST");
        }

        /// <summary>
        /// Compares the ids the caller wants bound with the ids the server reports as bound. On a
        /// match, it records the bound list under the pair key and returns true. On a mismatch, it
        /// leaves any earlier entry for that pair as it was.
        /// </summary>
        public bool CheckUpdateBindings(long bimId, long objectId, List<string> bimElementIds, List<string> bindedBimElementIds)
        {
            if (ListsIsEqual(bimElementIds, bindedBimElementIds))
            {
                // The list reference itself is stored, so any later change the caller makes to
                // bindedBimElementIds is also seen in the cache.
                _bindedElementsInCurrentSession[$"{bimId}_{objectId}"] = bindedBimElementIds;
                return true;
            }

            return false;
        }

        public bool IsElementsBindedInCurrentSession(long bimId, long objectId, List<string> bimElementIds)
        {
            var key = $"{bimId}_{objectId}";
            // True only if an earlier CheckUpdateBindings call matched for this same BIM/object
            // pair and the cached list still equals bimElementIds under ListsIsEqual.
            return _bindedElementsInCurrentSession.ContainsKey(key) && ListsIsEqual(_bindedElementsInCurrentSession[key], bimElementIds);
        }

        /// <summary>
        /// Fetches the bound elements once, projects the requested kind of id and removes
        /// duplicates. This gives a list in the same string form that UpdateBindings accepts.
        /// </summary>
        public List<string> GetBindedElementIds(long bimId, long objectId, BimElementIdType bimElementIdType)
        {
            var bindedElementIds = new List<string>();

            var bindedBimElements = GetBindedBimElements(bimId, objectId);
            switch (bimElementIdType)
            {
                case BimElementIdType.ObjectId:
                    // Numeric object ids are turned into strings so that all three id types return
                    // List<string>.
                    bindedElementIds = bindedBimElements.Select(x => x.ObjectId.ToString()).Distinct().ToList();
                    break;
                case BimElementIdType.RevitExportId:
                    bindedElementIds = bindedBimElements.Select(x => x.ExternalId).Distinct().ToList();
                    break;
                case BimElementIdType.RevitUniqueId:
                    bindedElementIds = bindedBimElements.Select(x => x.UniqueId).Distinct().ToList();
                    break;
                default:
                    // Unknown id types throw. This happens after the bound elements have already
                    // been requested.
                    throw new ArgumentOutOfRangeException();
            }

            return bindedElementIds;
        }

        /// <summary>
        /// Checks count equality first, then set differences in both directions. Because Except
        /// compares as sets, lists with different repeat counts can still match: [a,a,b] and
        /// [a,b,b] both have count 3 and both differences are empty, so the result is true. A null
        /// list throws on Count.
        /// </summary>
        private bool ListsIsEqual<T>(List<T> firstList, List<T> secondList)
        {
            if (firstList.Count != secondList.Count)
                return false;

            var addedElementIds = firstList.Except(secondList).ToList();
            var deletedElementIds = secondList.Except(firstList).ToList();

            return !addedElementIds.Any() && !deletedElementIds.Any();
        }

        /// <summary>
        /// Builds the BIM object, loads the objects linked to it through the BimVersions attribute,
        /// and takes the version number from the one with the largest CyraliaObjectId. It returns 0
        /// when there are none.
        /// </summary>
        private long GetLastBimVersionNumber(long bimObjectId)
        {
            var lastVersionNumber = 0L;

            var attributeKnowIds = _workplaceAdapter.RenreRioMetadata.AttributesKnownIds;
            var bimObject = _cyraliaObjectBuilder.BuildObject(bimObjectId);

            var bimVersions = _cyraliaObjectBuilder.BuildObjectsByAttribute<BaseObject>(bimObject, attributeKnowIds.BimVersions);
            // The choice uses the largest object id, not the largest stored number. The two agree
            // only while newer versions always get larger ids.
            var bimVersionObject = bimVersions.FirstOrDefault() == null
                ? null
                : bimVersions.OrderBy(x => x.CyraliaObjectId).Last();

            if (bimVersionObject == null)
                return 0;

            // Reads the version number attribute of the chosen version as a long.
            var bimVersionNum = bimVersionObject.GetValue(attributeKnowIds.BimVersionNum).ValueAsLong().Value;

            return bimVersionNum;
        }

        /// <summary>
        /// Requests info about the BIM object's active version by its id. GetOriginFormat and
        /// GetRootBimNode both rely on this call.
        /// </summary>
        private LpBimInfoDto GetActiveBimVersionInfo(long bimObjectId)
        {
            var requestBody = new JObject {{"id", bimObjectId}};
            return _workplaceAdapter.ExecuteMethod<LpBimInfoDto>("bim_integration", "bim/bound_element_object_ids", requestBody, 0, "GET");
        }

        /// <summary>
        /// Resolves the BIM category first, then asks for the object type of that category. A null
        /// result is reported as an exception instead of returning a default id.
        /// </summary>
        private long GetBimTypeId()
        {
            var bimCategoryId = GetBimCategoryId();
            var bimObjectType = _workplaceAdapter.GetObjectTypes(bimCategoryId);

            if (bimObjectType == null)
                throw new Exception("object of category \"Bim\" not found");

            return bimObjectType.Id;
        }

        private long GetBimCategoryId()
        {
            var categories = _workplaceAdapter.GetMenuCategories();
            // The match ignores case by lower-casing each category name, so "BIM" and "Bim" both
            // match. The first match wins.
            var bimCategory = categories.FirstOrDefault(x => x.Name.ToLower() == "bim");

            if (bimCategory == null)
                throw new Exception("No rights to create object of category BIM");

            return bimCategory.Id;
        }

        public long SelectBimObject()
        {
            var bimCategoryId = GetBimCategoryId();

            // Opens an object selector limited to the BIM category and returns whatever id its
            // Select call produces.
            var objectSelector = new ObjectSelector(_workplaceAdapter, _renreRioFolderAdapter, _application, bimCategoryId, "Bim");
            return objectSelector.Select();
        }

        public void UnbindLpObjectsFromBim(long cyraliaObjectId)
        {
            // Only the object id is sent. No BIM id is part of this request.
            var requestBody = new JObject {{"id", cyraliaObjectId}};
            _workplaceAdapter.ExecuteMethod("ObjectBase", "UnbindObjectFromBim", requestBody, 0, "POST");
        }

        #region Валидные методы

        /// <summary>
        /// Получение типов объектов, привязанных к модели
        /// </summary>
        /// <param name="bimId">id модели</param>
        public IEnumerable<IBindedObjectType> GetAllBindedObjectsTypes(long bimId)
        {
            // An empty elementIds string is sent for this call, which asks for all bound types in
            // the model.
            var requestBody = new JObject
            {
                {"bimId", bimId},
                {"elementIds", string.Empty},
            };

            var res = _workplaceAdapter.ExecuteMethod("BimIntegration", "GetAllBindedObjectsTypes", requestBody, 0, "GET");
            // The untyped response is turned back into text and deserialized into DTOs. The Select
            // is lazy, so BindedObjectType instances are created each time the result is
            // enumerated.
            return JsonConvert.DeserializeObject<IEnumerable<LpBindedObjectTypeDto>>
                (res.ToString()).Select(obj => new BindedObjectType {FullName = obj.fullName, ObjectTypeId = obj.objectTypeId});
        }

        /// <summary>
        /// Получение типов объектов, привязанных к элементам модели
        /// </summary>
        /// <param name="bimId">id модели</param>
        /// <param name="elementIds">набор id элементов для поиска</param>
        public IEnumerable<IBindedObjectType> GetBindedObjectsTypes(long bimId, IEnumerable<long> elementIds)
        {
            var requestBody = new JObject
            {
                {"bimId", bimId},
            };

            // Ids are joined with commas, for example [5, 12] becomes "5,12". A null or empty
            // sequence sends an empty string, the same as GetAllBindedObjectsTypes.
            if (elementIds != null && elementIds.Any())
            {
                requestBody.Add("elementIds", string.Join(",", elementIds));
            }
            else
            {
                requestBody.Add("elementIds", string.Empty);
            }
            var res = _workplaceAdapter.ExecuteMethod("BimIntegration", "GetBindedObjectsTypes", requestBody, 0, "GET");
            return JsonConvert.DeserializeObject<IEnumerable<LpBindedObjectTypeDto>>
                (res.ToString()).Select(obj => new BindedObjectType {FullName = obj.fullName, ObjectTypeId = obj.objectTypeId});
        }

        /// <summary>
        /// Получить объекты, привязанные к модели через привязку объекта
        /// </summary>
        public IEnumerable<IRenreRioObject> GetAllBindedObjects(long bimId, int objectTypeId)
        {
            var requestBody = new JObject
            {
                {"bimId", bimId},
                {"objectTypeId", objectTypeId}
            };
            var res = _workplaceAdapter.ExecuteMethod("BimIntegration/ManageBimElement", "GetAllBindedObjects", requestBody, 0, "GET");
            return Enumerable.Empty<IRenreRioObject>();
        }

        /// <summary>
        /// Получить объекты конкретного типа, привязанные к конкретному элементу
        /// </summary>
        /// <param name="bimId">Id модели</param>
        /// <param name="elementId">Id элемента</param>
        /// <param name="objectTypeId">Id типа объекта</param>
        public IEnumerable<IRenreRioObject> GetBindedObjects(long bimId, long elementId, int objectTypeId)
        {
            var requestBody = new JObject
            {
                {"bimId", bimId},
            };
            // elementIds is added only for a positive id and carries that single number, not a
            // comma-separated list.
            if (elementId > 0)
                requestBody.Add("elementIds", elementId);
            requestBody.Add("objectTypeId", objectTypeId);
            var res = _workplaceAdapter.ExecuteMethod("BimIntegration/ManageBimElement", "GetBindedObjects", requestBody, 0, "GET");
            return Enumerable.Empty<IRenreRioObject>();
        }

        /// <summary>
        /// Получить массив всех состояний всех объектов модели
        /// </summary>
        /// <param name="bimId">id модели</param>
        public IEnumerable<IBimStateItem> GetElementsState(long bimId)
        {
            var requestBody = new JObject
            {
                {"bimId", bimId},
            };
            // Each returned item pairs one state with the external ids of the elements in that
            // state.
            var res = _workplaceAdapter.ExecuteMethod("Bim/Redirect", "GetElementsState", requestBody, 0, "GET");
            return JsonConvert.DeserializeObject<IEnumerable<LpBimStateItemDto>>
                (res.ToString()).Select(bimStateItemDto => new BimStateItem()
                {
                    State = bimStateItemDto.state,
                    ExternalIds = bimStateItemDto.externalIds
                });
        }

        /// <summary>
        /// Получить массив состояний с названиями и цветами
        /// </summary>
        /// <param name="bimId">id модели</param>
        public IEnumerable<IBimState> GetBimStatesList(long bimId)
        {
            var requestBody = new JObject
            {
                {"bimId", bimId},
            };
            // GetRootBimNode also uses this list to find the state marked as default.
            var res = _workplaceAdapter.ExecuteMethod("BimIntegration/BimState", "GetList", requestBody, 0, "GET");
            return JsonConvert.DeserializeObject<IEnumerable<LpBimStateDto>>
                (res.ToString()).Select(bimStateDto => new BimState()
                {
                    Id = bimStateDto.id,
                    IsDefault = bimStateDto.isDefault,
                    Hex = bimStateDto.hex,
                    Name = bimStateDto.name,
                });
        }

        public IEnumerable<IToolbarItem> GetListToolbarItems()
        {
            // A POST with an empty body. The call has no BIM-specific parameters.
            var res = _workplaceAdapter.ExecuteMethod("BimIntegration", "GetListForCreate", new JObject(), 0, "POST");
            return JsonConvert.DeserializeObject<IEnumerable<LpBimToolbarItemDto>>
                (res.ToString()).Select(toolbarItemDto => new ToolbarItem()
                {
                    BimItegrationHint = toolbarItemDto.bimItegrationHint,
                    BimItegrationIcon = toolbarItemDto.bimItegrationIcon,
                    CategoryId = toolbarItemDto.categoryId,
                    FullName = toolbarItemDto.fullName,
                    ShowBimIntegrationCreateBtn = toolbarItemDto.showBimIntegrationCreateBtn,
                    ObjectTypeId = toolbarItemDto.objectTypeId,
                    Text = toolbarItemDto.text
                });
        }

        public IRelatedObjects GetRelatedObjectsByRenreRioObjectId(long bimId, long objectId)
        {
            var requestBody = new JObject
            {
                {"id", bimId},
                {"objectId", objectId}
            };
            // The response is read as text and only its selectedElementIds field is used.
            var responceString = _workplaceAdapter.ExecuteMethod("Bim/Redirect", "Get", requestBody, 0, "GET").ToString();
            
            return new RelatedObjects
            {
                RelatedObjectsIds = JsonConvert.DeserializeObject<LpRelatedObjectsDto>(responceString).selectedElementIds
            };
        }

        public IEnumerable<IBimElement> GetBindedBimElements(long bimId, long objectId)
        {
            var requestBody = new JObject
            {
                {"id", bimId},
                {"objectId", objectId},
            };
            // The typed ExecuteMethod overload deserializes the response straight into
            // LinkedBimElementsDto.
            var responceBodyDto = _workplaceAdapter.ExecuteMethod<LinkedBimElementsDto>("bim_integration", "bim/bound_elements", requestBody, 0, "GET");
            // The projection is lazy. Each enumeration creates new BimElement objects, and
            // GetBindedElementIds enumerates it once per call.
            return responceBodyDto.bimElements.Select(x => new BimElement()
            {
                ObjectId = x.objectId,
                ExternalId = x.externalId,
                UniqueId = x.uniqueId,
                StateId = x.state
            });
        }

        public string GetOriginFormat(long bimId)
        {
            var responceBodyDto = GetActiveBimVersionInfo(bimId);
            // Returns null when the info request returns no DTO.
            return responceBodyDto?.modelOriginFormat;
        }

        /// <summary>
        /// Makes two requests: version info first, then the state list. If the info is null, the
        /// method returns null before the states are fetched.
        /// </summary>
        public IRootBimNode GetRootBimNode(long bimId)
        {
            var responceBodyDto = GetActiveBimVersionInfo(bimId);
            if (responceBodyDto == null)
                return null;

            var bimStates = GetBimStatesList(bimId);
            return new RootBimNode
            {
                ActiveVersionCyraliaId = responceBodyDto.activeVersionCyraliaObjectId,
                BimEngine = (BimEngine)responceBodyDto.engineType,
                HasErrors = responceBodyDto.hasErrors,
                IsReady = responceBodyDto.isReady,
                ModelOriginFormat = Enum.TryParse(responceBodyDto.modelOriginFormat, out ModelOriginFormat modelOriginFormat) ? modelOriginFormat : ModelOriginFormat.Undefined,
                DefaultBimState = bimStates.FirstOrDefault(x => x.IsDefault)
            };
        }

        /// <summary>
        /// Sends one page of elements for the model. An empty page returns without a request, so an
        /// empty final page never sends IsLastElements as true.
        /// </summary>
        public void CreateBimElementNodes(IBim bim, List<IBimElement> bimElements, bool isLastPage)
        {
            if (!bimElements.Any())
                return;

            // These keys are PascalCase, unlike the camelCase keys used in the other request
            // bodies here.
            var bimElementJsonObjects = bimElements
                .Select(x => new JObject
                {
                    {"ObjectId", x.ObjectId},
                    {"UniqueId", x.UniqueId},
                    {"ExternalId", x.ExternalId},
                    {"IsInstance", x.IsInstance},
                    {"ParentExternalId", x.ParentExternalId}
                });

            // bim.RootBimNode and its DefaultBimState are dereferenced here, so both must be set
            // first, for example from GetRootBimNode.
            var requestBody = new JObject
            {
                {"BimId", bim.CyraliaObjectId},
                {"BimVersionId", bim.RootBimNode.ActiveVersionCyraliaId},
                {"DefaultState", bim.RootBimNode.DefaultBimState.Id},
                {"BimElements", new JArray(bimElementJsonObjects)},
                {"IsLastElements", isLastPage}
            };
            
            _workplaceAdapter.ExecuteMethod("Bim/Redirect", "CreateModelElement", requestBody, 0, "POST");
        }

        public List<BimEngine> GetAvailableBimEngines()
        {
            // The null-conditional chain turns a null DTO or a null engine list into an empty
            // list. Each bimEngineType number is cast to BimEngine without validation.
            return _workplaceAdapter
                .ExecuteMethod<AvailableEnginesDto>("Bim/Redirect", "GetAvailableBimEngines", new JObject(), 0, "GET")
                ?.bimEngines
                ?.Select(x => (BimEngine)x.bimEngineType)
                .ToList() ?? new List<BimEngine>();
        }
        #endregion
    }
}
