// Stand-in for the RenreRio workplace server (a web service that cannot be had here).
// A small HttpListener server on 127.0.0.1 with an in-memory store seeded from seed.json. It answers
// the calls that RenreRioWorkplaceAdapter, FileUploadClient and the other 003 adapters make, and does
// the real work: objects created, read, edited, related, archived, deleted; files stored; BIM bindings kept.
// Sign-in is a plain stand-in: the users of the seed file, tokens issued and checked here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenreRio.Stubs.Server
{
    public class RenreRioServer : IDisposable
    {
        private const int PageSize = 50;

        private readonly object _lock = new object();
        private readonly JObject _seed;
        private readonly Dictionary<long, JObject> _types = new Dictionary<long, JObject>();
        private readonly Dictionary<long, JObject> _objects = new Dictionary<long, JObject>();
        private readonly Dictionary<long, byte[]> _files = new Dictionary<long, byte[]>();
        private readonly Dictionary<long, Dictionary<long, JObject>> _bindings = new Dictionary<long, Dictionary<long, JObject>>();
        private readonly Dictionary<long, List<JObject>> _modelElements = new Dictionary<long, List<JObject>>();
        private readonly Dictionary<string, Tuple<long, DateTime>> _accessTokens = new Dictionary<string, Tuple<long, DateTime>>();
        private readonly Dictionary<string, long> _refreshTokens = new Dictionary<string, long>();
        private HttpListener _listener;
        private Thread _thread;
        private long _nextId = 10000;

        public string Url { get; private set; }

        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);

        public RenreRioServer(string seedPath = null)
        {
            _seed = JObject.Parse(File.ReadAllText(seedPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed.json")));
            foreach (JObject category in _seed["categories"])
            {
                _types[(long)category["id"]] = category;
                foreach (JObject type in category["types"])
                {
                    type["categoryId"] = category["id"];
                    _types[(long)type["id"]] = type;
                }
            }

            foreach (JObject obj in _seed["objects"])
            {
                obj["values"] = obj["values"] ?? new JObject();
                obj["created"] = DateTime.UtcNow;
                _objects[(long)obj["id"]] = obj;
            }
        }

        public void Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            Url = $"http://127.0.0.1:{port}/";
            _listener = new HttpListener();
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Dispose()
        {
            _listener?.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var status = 200;
            JToken result;
            try
            {
                byte[] body;
                using (var stream = new MemoryStream())
                {
                    context.Request.InputStream.CopyTo(stream);
                    body = stream.ToArray();
                }

                lock (_lock)
                {
                    result = Route(context.Request, body);
                }
            }
            catch (HttpError e)
            {
                status = e.Status;
                result = new JObject { { "message", e.Message } };
            }
            catch (Exception e)
            {
                status = 400;
                result = new JObject { { "message", e.Message } };
            }

            var bytes = Encoding.UTF8.GetBytes(result?.ToString(Formatting.None) ?? string.Empty);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private JToken Route(HttpListenerRequest request, byte[] rawBody)
        {
            var segments = request.Url.AbsolutePath.ToLowerInvariant().Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
            var id = segments.Select(x => long.TryParse(x, out var n) ? n : 0).FirstOrDefault(x => x != 0);
            var route = request.HttpMethod + " " + string.Join("/", segments.Select(x => long.TryParse(x, out _) ? "{id}" : x));
            var query = request.QueryString;
            var body = request.ContentType?.StartsWith("application/json") == true && rawBody.Length > 0
                ? JObject.Parse(Encoding.UTF8.GetString(rawBody))
                : new JObject();

            if (route == "POST auth/token") return SignIn(body);
            if (route == "POST auth/refresh") return Refresh(body);

            var userId = Authorize(request);
            switch (route)
            {
                case "GET workplace": return _seed["workplace"];
                case "GET users/me": return PublicUser(_seed["users"].First(x => (long)x["id"] == userId));
                case "GET users": return new JArray(_seed["users"].Select(PublicUser));
                case "GET objecttypes/tree": return new JArray(_seed["categories"].Select(x => TypeTree((JObject)x, (string)x["name"])));
                case "GET objecttypes/categories":
                    return new JArray(_seed["categories"].Where(x => (bool?)x["isSystem"] == true == (query["system"] == "true"))
                        .Select(x => new JObject { { "id", x["id"] }, { "name", x["name"] }, { "isAbstract", (bool?)x["isAbstract"] ?? false } }));
                case "GET objecttypes/{id}": return TypeTree(GetType(id), FullName(GetType(id)));
                case "GET templates/{id}": return Template(GetType(id), userId);
                case "POST objectsbase/template/getdefaulttemplate": return Template(GetType((long)body["typeId"]), userId);
                case "POST objects": return new JObject { { "id", CreateObject(body) } };
                case "GET objects/{id}": return ObjectJson(GetObject(id));
                case "POST objects/{id}/edit": return EditObject(GetObject(id), (JArray)body["attributes"]);
                case "POST objects/{id}/relations":
                    return EditObject(GetObject(id), new JArray(new JObject { { "knownId", body["knownId"] }, { "value", body["ids"] } }));
                case "POST objects/{id}/archive": GetObject(id)["archived"] = true; return null;
                case "POST objects/{id}/unarchive": GetObject(id)["archived"] = false; return null;
                case "DELETE objects/{id}": GetObject(id); _objects.Remove(id); return null;
                case "POST files/temp": return StoreFile(request.ContentType, rawBody);
                case "DELETE files/{id}":
                    if (!_files.Remove(id)) throw new HttpError(404, $"File {id} is not found");
                    return null;
                case "GET folders/tree":
                    return new JObject { { "data", new JArray(_seed["folders"].Where(x => (string)x["categoryId"] == query["menuObjectTypeId"]).Select(FolderJson)) } };
                case "GET folders/{id}": return FolderDefinition(id);
                case "GET folders/{id}/objects": return FolderObjects(id, int.Parse(query["page"] ?? "1"));
                case "POST bim_integration/binding/update": return UpdateBinding(body);
                case "GET bim_integration/bim/bound_element_object_ids": return BimInfo(GetObject(long.Parse(query["id"])));
                case "GET bim_integration/bim/bound_elements": return BoundElements(long.Parse(query["id"]), long.Parse(query["objectId"]));
                case "POST objectbase/unbindobjectfrombim":
                    foreach (var bim in _bindings.Values) bim.Remove((long)body["id"]);
                    return null;
                case "GET bimintegration/getallbindedobjectstypes":
                case "GET bimintegration/getbindedobjectstypes":
                    return new JArray(BoundObjects(query).Select(x => GetType((long)x["typeId"])).Distinct().Select(x => new JObject
                        { { "objectTypeId", x["id"] }, { "categoryId", x["categoryId"] }, { "text", x["name"] }, { "fullName", FullName(x) } }));
                case "GET bimintegration/managebimelement/getallbindedobjects":
                case "GET bimintegration/managebimelement/getbindedobjects":
                    return new JArray(BoundObjects(query).Where(x => (string)x["typeId"] == query["objectTypeId"])
                        .Select(x => new JObject { { "id", x["id"] }, { "name", x["name"] }, { "objectTypeId", x["typeId"] } }));
                case "GET bim/redirect/getelementsstate": return ElementsState(long.Parse(query["bimId"]));
                case "GET bimintegration/bimstate/getlist": return _seed["bimStates"];
                case "POST bimintegration/getlistforcreate":
                    return new JArray(_types.Values.Where(x => (bool?)x["bimIntegrated"] == true).Select(x => new JObject
                        { { "objectTypeId", x["id"] }, { "categoryId", x["categoryId"] }, { "text", x["name"] }, { "fullName", FullName(x) }, { "showBimIntegrationCreateBtn", true } }));
                case "GET bim/redirect/get":
                    return new JObject
                    {
                        { "cyraliaObjectId", long.Parse(query["id"]) },
                        { "selectedElementIds", new JArray(Binding(long.Parse(query["id"]), long.Parse(query["objectId"]))?["elements"]?.Where(x => long.TryParse((string)x, out _)).Select(x => (long)x) ?? Enumerable.Empty<long>()) }
                    };
                case "POST bim/redirect/createmodelelement": return CreateModelElements(body);
                case "GET bim/redirect/getavailablebimengines": return new JObject { { "bimEngines", _seed["bimEngines"] } };
                case "POST project/getganttchart": return GanttChart(GetObject((long)body["id"]));
                case "POST objecttypes/objecttype/getdictionaries": return new JArray(_seed["dictionaries"].Select(x => new JObject { { "id", x["id"] }, { "name", x["name"] } }));
                case "POST dictionaries/dictionaryrecord/getlist":
                    return new JObject { { "items", _seed["dictionaries"].First(x => (long)x["id"] == (long)body["dictionaryId"])["items"] } };
            }

            throw new HttpError(404, $"No method {route}");
        }

        private JToken SignIn(JObject body)
        {
            var user = _seed["users"].FirstOrDefault(x => string.Equals((string)x["userName"], (string)body["userName"], StringComparison.OrdinalIgnoreCase));
            if (user == null || (string)user["password"] != (string)body["password"])
                throw new HttpError(401, "Wrong user name or password");

            return IssueTokens((long)user["id"]);
        }

        private JToken Refresh(JObject body)
        {
            var refreshToken = (string)body["refreshToken"] ?? string.Empty;
            if (!_refreshTokens.TryGetValue(refreshToken, out var userId)) throw new HttpError(401, "Refresh token is not valid");

            _refreshTokens.Remove(refreshToken);
            return IssueTokens(userId);
        }

        private JObject IssueTokens(long userId)
        {
            string Encode(JObject part) => Convert.ToBase64String(Encoding.UTF8.GetBytes(part.ToString(Formatting.None))).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            var expires = DateTime.UtcNow.Add(AccessTokenLifetime);
            var payload = new JObject
            {
                { "sub", userId.ToString() }, { "cid", (string)_seed["workplace"]["uniqueId"] }, { "iat", ToUnixTime(DateTime.UtcNow) },
                { "jti", Guid.NewGuid().ToString("N") }, { "iss", Url }, { "exp", ToUnixTime(expires) }
            };
            var accessToken = Encode(new JObject { { "alg", "none" }, { "typ", "JWT" } }) + "." + Encode(payload) + "." + Guid.NewGuid().ToString("N");
            var refreshToken = Guid.NewGuid().ToString("N");
            _accessTokens[accessToken] = Tuple.Create(userId, expires);
            _refreshTokens[refreshToken] = userId;

            return new JObject { { "accessToken", accessToken }, { "refreshToken", refreshToken } };
        }

        private static long ToUnixTime(DateTime date) => (long)(date - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;

        private long Authorize(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"] ?? string.Empty;
            if (!header.StartsWith("Bearer ") || !_accessTokens.TryGetValue(header.Substring(7), out var token) || token.Item2 < DateTime.UtcNow)
                throw new HttpError(401, "Not authorized");

            return token.Item1;
        }

        private static JObject PublicUser(JToken user)
        {
            var result = (JObject)user.DeepClone();
            result.Remove("password");
            return result;
        }

        private JObject GetType(long id)
        {
            if (!_types.TryGetValue(id, out var type)) throw new HttpError(404, $"Object type {id} is not found");
            return type;
        }

        private JObject GetObject(long id)
        {
            if (!_objects.TryGetValue(id, out var obj)) throw new HttpError(404, $"Object {id} is not found");
            return obj;
        }

        private string FullName(JObject type)
        {
            return type["categoryId"] == null ? (string)type["name"] : _types[(long)type["categoryId"]]["name"] + "/" + type["name"];
        }

        private JObject TypeTree(JObject type, string fullName)
        {
            return new JObject
            {
                { "id", type["id"] }, { "categoryId", type["categoryId"] ?? type["id"] }, { "text", type["name"] }, { "fullName", fullName },
                { "isAbstract", (bool?)type["isAbstract"] ?? false },
                { "items", new JArray((type["types"] ?? new JArray()).Select(x => TypeTree((JObject)x, fullName + "/" + x["name"]))) }
            };
        }

        private IEnumerable<JObject> Attributes(JObject type)
        {
            yield return new JObject { { "id", 1 }, { "knownId", "name" }, { "name", "Name" }, { "valueTypeId", "singleText" }, { "isRequired", true } };
            yield return new JObject { { "id", 2 }, { "knownId", "author" }, { "name", "Author" }, { "relation", 0 } };
            foreach (JObject attribute in type["attributes"] ?? new JArray()) yield return attribute;
        }

        private JObject AttributeJson(JObject attribute, JToken value)
        {
            var isRelation = attribute["relation"] != null;
            var result = new JObject
            {
                { "isCalculated", false }, { "wrapFieldOnNewRow", false }, { "id", attribute["id"] }, { "knownId", attribute["knownId"] },
                { "name", attribute["name"] }, { "isSystem", false }, { "attributeTypeId", isRelation ? "relation" : "value" },
                { "valueTypeId", isRelation ? null : attribute["valueTypeId"] }, { "relationTypeId", isRelation ? "association" : null },
                { "isRequired", (bool?)attribute["isRequired"] ?? false }, { "isEditable", true }, { "editorNullHint", string.Empty },
                { "field", attribute["knownId"] }, { "dataType", isRelation ? 16 : Array.IndexOf(ValueTypes, (string)attribute["valueTypeId"]) }
            };
            if (isRelation)
            {
                result["relationValue"] = new JObject
                {
                    { "relatedTypeId", attribute["relation"].ToString() }, { "multiplicity", (int?)attribute["multiplicity"] ?? 1 },
                    { "objectTypeId", attribute["relation"] }, { "isAnySubTypeAvailable", false },
                    { "values", new JArray(((value as JArray) ?? new JArray()).Select(x => new JObject { { "id", long.Parse((string)x) } })) }
                };
            }
            else
            {
                result["value"] = value;
            }

            return result;
        }

        private static readonly string[] ValueTypes = { "boolean", "integer", "float", "date", "dateTime", "singleText", "multilineText" };

        private JObject Template(JObject type, long userId)
        {
            var attributes = Attributes(type).Select(x => AttributeJson(x, (string)x["knownId"] == "author" ? new JArray(userId.ToString()) : null));
            return new JObject { { "objectTypeId", type["id"] }, { "attributes", new JArray(attributes) } };
        }

        private JObject ObjectJson(JObject obj)
        {
            var type = GetType((long)obj["typeId"]);
            var values = (JObject)obj["values"];
            return new JObject
            {
                { "id", obj["id"] }, { "objectTypeId", obj["typeId"] }, { "name", obj["name"] },
                { "dateCreated", ((DateTime)obj["created"]).ToString("o") }, { "dateModified", ((DateTime)(obj["modified"] ?? obj["created"])).ToString("o") },
                { "isClosing", (bool?)obj["archived"] ?? false }, { "isFavorite", false }, { "isModified", false }, { "isDebug", false },
                { "actions", string.Empty }, { "canEdit", true }, { "iconClass", string.Empty }, { "url", Url + "objects/" + obj["id"] },
                { "timestamp", ((DateTime)(obj["modified"] ?? obj["created"])).Ticks },
                { "attributes", new JArray(Attributes(type).Select(x => AttributeJson(x, (string)x["knownId"] == "name" ? obj["name"] : values[(string)x["knownId"]]))) }
            };
        }

        private long CreateObject(JObject body)
        {
            var type = GetType((long?)body["objectTypeId"] ?? 0);
            var obj = new JObject
            {
                { "id", ++_nextId }, { "typeId", type["id"] }, { "name", body["name"] }, { "values", new JObject() }, { "created", DateTime.UtcNow },
                { "folderId", _seed["folders"].First(x => (long)x["categoryId"] == (long)type["categoryId"])["id"] }
            };
            var attributes = (body["attributes"] ?? new JArray()).Select(x => new JObject { { "knownId", x["knownId"] }, { "value", x["relationValue"] ?? x["value"] } });
            SetValues(obj, type, new JArray(attributes), true);
            _objects[(long)obj["id"]] = obj;

            foreach (var elementId in (body["bimElementIds"] ?? new JArray()).Select(x => (string)x)) Bind(0, (long)obj["id"], new[] { elementId }, 0);

            return (long)obj["id"];
        }

        private JToken EditObject(JObject obj, JArray attributes)
        {
            SetValues(obj, GetType((long)obj["typeId"]), attributes, false);
            obj["modified"] = DateTime.UtcNow;
            return null;
        }

        private void SetValues(JObject obj, JObject type, JArray attributes, bool isNew)
        {
            var definitions = Attributes(type).ToDictionary(x => (string)x["knownId"]);
            var values = (JObject)obj["values"];
            foreach (var attribute in attributes)
            {
                var knownId = ((string)attribute["knownId"])?.ToLowerInvariant() ?? string.Empty;
                if (!definitions.TryGetValue(knownId, out var definition))
                    throw new HttpError(400, $"Type {type["name"]} has no attribute {knownId}");

                var value = CheckValue(definition, attribute["value"]);
                if (knownId == "name") obj["name"] = value;
                else values[knownId] = value;
            }

            var missing = definitions.Values.FirstOrDefault(x => (bool?)x["isRequired"] == true &&
                string.IsNullOrWhiteSpace((string)((string)x["knownId"] == "name" ? obj["name"] : values[(string)x["knownId"]])));
            if (missing != null) throw new HttpError(400, $"Attribute \"{missing["name"]}\" is required");
        }

        private JToken CheckValue(JObject definition, JToken value)
        {
            if (definition["relation"] != null)
            {
                var ids = value is JArray array ? array.Select(x => (string)x).ToList() : new List<string> { (string)value };
                ids = ids.Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
                var relatedTypeId = (long)definition["relation"];
                var wrong = ids.FirstOrDefault(x => relatedTypeId != 0 &&
                    (!long.TryParse(x, out var relatedId) || !_objects.TryGetValue(relatedId, out var related) || (long)related["typeId"] != relatedTypeId));
                if (wrong != null) throw new HttpError(400, $"Object {wrong} can't be related by \"{definition["name"]}\"");
                if (ids.Count > 1 && (int?)definition["multiplicity"] == null) throw new HttpError(400, $"\"{definition["name"]}\" relates one object");

                return new JArray(ids);
            }

            var text = (string)value;
            if (string.IsNullOrWhiteSpace(text)) return null;

            var valid = true;
            switch ((string)definition["valueTypeId"])
            {
                case "integer": valid = long.TryParse(text, out _); break;
                case "float": valid = double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out _); break;
                case "date":
                case "dateTime": valid = DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out _); break;
                case "boolean": valid = bool.TryParse(text, out _); break;
            }

            if (!valid) throw new HttpError(400, $"\"{text}\" is not a valid value of \"{definition["name"]}\"");
            return text;
        }

        private JObject StoreFile(string contentType, byte[] body)
        {
            var boundary = "--" + (contentType ?? string.Empty).Split(';').Select(x => x.Trim()).First(x => x.StartsWith("boundary=")).Substring(9).Trim('"');
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(body);
            var start = text.IndexOf("\r\n\r\n", text.IndexOf(boundary, StringComparison.Ordinal), StringComparison.Ordinal) + 4;
            var end = text.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal);
            if (start < 4 || end < 0) throw new HttpError(400, "No file in the request");

            var id = ++_nextId;
            _files[id] = body.Skip(start).Take(end - start).ToArray();
            return new JObject { { "id", id }, { "size", _files[id].Length } };
        }

        private JObject FolderJson(JToken folder)
        {
            return new JObject
            {
                { "id", folder["id"] }, { "parentId", folder["parentId"] ?? 0 }, { "name", folder["name"] }, { "isSystem", (bool?)folder["isSystem"] ?? false },
                { "children", new JArray((folder["children"] ?? new JArray()).Select(FolderJson)) }
            };
        }

        private IEnumerable<JToken> AllFolders(IEnumerable<JToken> folders)
        {
            return folders.SelectMany(x => new[] { x }.Concat(AllFolders(x["children"] ?? new JArray())));
        }

        private JObject FolderDefinition(long id)
        {
            var folder = AllFolders(_seed["folders"]).FirstOrDefault(x => (long)x["id"] == id) ?? throw new HttpError(404, $"Folder {id} is not found");
            var types = GetType((long)folder["categoryId"])["types"].Select(x => new JObject { { "id", x["id"] }, { "objectTypeId", x["id"] }, { "sortWeight", 0 } });
            return new JObject
            {
                { "id", id }, { "name", folder["name"] }, { "menuObjectTypeId", folder["categoryId"] }, { "isSystem", (bool?)folder["isSystem"] ?? false },
                { "objectTypes", new JArray(types) }
            };
        }

        private JObject FolderObjects(long folderId, int page)
        {
            FolderDefinition(folderId);
            var objects = _objects.Values.Where(x => (long?)x["folderId"] == folderId && (bool?)x["archived"] != true).OrderBy(x => (long)x["id"]).ToList();
            var data = objects.Skip((page - 1) * PageSize).Take(PageSize)
                .Select(x => new JObject { { "id", x["id"] }, { "objectTypeId", x["typeId"] }, { "name", x["name"] }, { "canEdit", true } });
            return new JObject { { "paging", new JObject { { "page", page }, { "pageSize", PageSize } } }, { "total", objects.Count }, { "data", new JArray(data) } };
        }

        private JToken UpdateBinding(JObject body)
        {
            var bim = GetObject((long)body["bimId"]);
            var obj = GetObject((long)body["objectId"]);
            Bind((long)bim["id"], (long)obj["id"], body["bimElements"].Select(x => (string)x), (int?)body["idType"] ?? 0, (int?)body["state"] ?? 0);
            return null;
        }

        private void Bind(long bimId, long objectId, IEnumerable<string> elements, int idType, int state = 0)
        {
            if (!_bindings.TryGetValue(bimId, out var bim)) _bindings[bimId] = bim = new Dictionary<long, JObject>();
            bim[objectId] = new JObject { { "elements", new JArray(elements.Distinct()) }, { "idType", idType }, { "state", state } };
        }

        private JObject Binding(long bimId, long objectId)
        {
            return _bindings.TryGetValue(bimId, out var bim) && bim.TryGetValue(objectId, out var binding) ? binding : null;
        }

        private JObject BimInfo(JObject bim)
        {
            return new JObject
            {
                { "isReady", true }, { "hasErrors", false }, { "cyraliaObjectId", bim["id"] }, { "activeVersionCyraliaObjectId", bim["id"] },
                { "engineType", 1 }, { "modelOriginFormat", bim["modelOriginFormat"] }
            };
        }

        private JObject BoundElements(long bimId, long objectId)
        {
            var binding = Binding(bimId, objectId);
            var idType = (int?)binding?["idType"] ?? 0;
            var elements = (binding?["elements"] ?? new JArray()).Select(x => new JObject
            {
                { "objectId", idType == 0 ? long.Parse((string)x) : 0 }, { "uniqueId", idType == 12 ? x : null },
                { "externalId", idType == 13 ? x : null }, { "state", binding["state"] }
            });
            return new JObject
            {
                { "isReady", true }, { "engineType", 1 }, { "cyraliaObjectId", bimId }, { "modelState", 0 }, { "bimElements", new JArray(elements) }
            };
        }

        private IEnumerable<JObject> BoundObjects(NameValueCollection query)
        {
            var elementIds = (query["elementIds"] ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (!_bindings.TryGetValue(long.Parse(query["bimId"]), out var bim)) return Enumerable.Empty<JObject>();

            return bim.Where(x => !elementIds.Any() || x.Value["elements"].Any(e => elementIds.Contains((string)e)))
                .Where(x => _objects.ContainsKey(x.Key)).Select(x => _objects[x.Key]);
        }

        private JArray ElementsState(long bimId)
        {
            var states = _bindings.TryGetValue(bimId, out var bim) ? bim.Values : Enumerable.Empty<JObject>();
            var elements = _modelElements.TryGetValue(bimId, out var modelElements) ? modelElements : new List<JObject>();
            var byState = elements.Select(x => new { State = (int)x["state"], Id = (string)x["ExternalId"] })
                .Concat(states.SelectMany(x => x["elements"].Select(e => new { State = (int)x["state"], Id = (string)e })));

            return new JArray(byState.GroupBy(x => x.State).Select(x => new JObject { { "state", x.Key }, { "externalIds", new JArray(x.Select(e => e.Id).Distinct()) } }));
        }

        private JToken CreateModelElements(JObject body)
        {
            var bimId = (long)GetObject((long)body["BimId"])["id"];
            if (!_modelElements.TryGetValue(bimId, out var elements)) _modelElements[bimId] = elements = new List<JObject>();
            foreach (JObject element in body["BimElements"])
            {
                element["state"] = body["DefaultState"];
                elements.Add(element);
            }

            return null;
        }

        private JObject GanttChart(JObject project)
        {
            var tasks = ((JArray)project["values"]["projecttasks"] ?? new JArray()).Select(x => GetObject(long.Parse((string)x))).Select(x =>
            {
                var values = new JObject { { "type", new JObject { { "id", x["typeId"] } } }, { "name", x["name"] } };
                foreach (var value in (JObject)x["values"]) values[value.Key] = value.Value;
                return new JObject { { "id", x["id"] }, { "values", values }, { "childs", new JArray() } };
            });
            return new JObject { { "items", new JArray(tasks) } };
        }

        private class HttpError : Exception
        {
            public int Status { get; }

            public HttpError(int status, string message) : base(message)
            {
                Status = status;
            }
        }
    }
}
