/*
 * Talks to a RenreRio workplace server over HTTP using JSON. Open stores the server address and
 * credentials. SignIn exchanges them for an access token and a refresh token and reads the
 * workplace details. Later calls go through Send, which first checks IsSignedIn and may refresh
 * the access token on the way. The tokens, server address and user name are state shared by all
 * calls, and some of them are copied into Settings.Default. Most object, type, file and user
 * operations are thin wrappers that build a path and a JSON body, then convert the reply with
 * Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters.Dto;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Adapters
{
    /// <summary>
    /// Web client of a RenreRio workplace: every call goes to {server}api/{service}/{method}[/{id}],
    /// GET parameters as a query string, POST parameters as a JSON body, with a Bearer access token.
    /// </summary>
    public class RenreRioWorkplaceAdapter : IRenreRioWorkplaceAdapter
    {
        /// <summary>
        /// Sent as the User-Agent header on every Send request and passed to the file upload
        /// client.
        /// </summary>
        private const string UserAgent = "RenreRio.Sync";

        /// <summary>
        /// One HttpClient is reused for all requests of this adapter instance.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient();
        private string _serverUrl;
        private string _userName;
        private string _password;
        private string _accessToken;
        private string _refreshToken;

        public LpMetadata RenreRioMetadata { get; set; } = new LpMetadata();

        /// <summary>
        /// With an access token that expires within 10 seconds, this makes a refresh request and
        /// replaces both tokens. A failed refresh clears them, so the next check returns false
        /// without calling the server.
        /// </summary>
        public bool IsSignedIn => _accessToken != null && (CheckAccessToken(_accessToken) || RefreshAccessToken(_refreshToken));

        /// <summary>
        /// Before Open is called, the last saved server address and user name are reported.
        /// </summary>
        public string CurrentServerUrl => _serverUrl ?? Settings.Default.ServerUrl;
        public string CurrentUserName => _userName ?? Settings.Default.UserName;
        public string CurrentWorkplaceName { get; private set; }
        public string CurrentWorkplaceUniqueId { get; private set; }
        public string CurrentWorkplaceTimeZone { get; private set; }

        public void Open(string serverUrl, string userName, string password)
        {
            if (string.IsNullOrWhiteSpace(serverUrl)) throw new ArgumentException("Server address is empty");

            // Trailing slashes are normalised to exactly one, so paths can be appended directly.
            // For example, "host//" becomes "host" and then "host/".
            _serverUrl = serverUrl.Trim().TrimEnd('/') + "/";
            _userName = userName;
            _password = password;
        }

        public void SignIn()
        {
            if (_serverUrl == null) throw new InvalidOperationException("Server address and user are not set");

            // The token request is sent unauthorized, since there is no token yet.
            var tokens = Send(HttpMethod.Post, "api/auth/token", new JObject { { "userName", _userName }, { "password", _password } }, false);
            SetTokens(tokens);

            // This call runs with the new token, so the workplace name, unique id and time zone
            // reflect the signed-in user.
            var workplace = Send(HttpMethod.Get, "api/workplace", null);
            CurrentWorkplaceName = workplace.Value<string>("name");
            CurrentWorkplaceUniqueId = workplace.Value<string>("uniqueId");
            CurrentWorkplaceTimeZone = workplace.Value<string>("timeZone");

            // The address and user are saved only after both requests succeed. A failed sign-in
            // throws before this point.
            Settings.Default.ServerUrl = _serverUrl;
            Settings.Default.UserName = _userName;
            Settings.Default.Save();
        }

        public void SignOut()
        {
            _accessToken = null;
            _refreshToken = null;
            _password = null;
            // The server address and user name are kept, so a later SignIn only needs a new
            // password through Open.
            Settings.Default.AccessToken = string.Empty;
            CurrentWorkplaceName = CurrentWorkplaceUniqueId = CurrentWorkplaceTimeZone = null;
        }

        /// <summary>
        /// Decodes the JWT payload, the second dot-separated part, and reports whether its exp
        /// claim is more than 10 seconds in the future. A null token, one with fewer than two
        /// parts, or bad Base64 gives false.
        /// </summary>
        public bool CheckAccessToken(string accessToken)
        {
            var parts = accessToken?.Split('.');
            if (parts == null || parts.Length < 2) return false;

            try
            {
                // JWT parts use the URL-safe Base64 alphabet, so "-" and "_" are mapped back
                // before decoding.
                var payload = parts[1].Replace('-', '+').Replace('_', '/');
                // Pads to a multiple of 4. A 10-character payload gets (4 - 2) % 4 = 2 "=" signs,
                // while a 12-character one gets (4 - 0) % 4 = 0.
                payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
                var token = JsonConvert.DeserializeObject<AuthTokenDto>(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));

                return DateTimeOffset.FromUnixTimeSeconds(token.exp) > DateTimeOffset.UtcNow.AddSeconds(10);
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the refresh request unauthorized, so it does not re-enter IsSignedIn and recurse.
        /// </summary>
        public bool RefreshAccessToken(string refreshToken)
        {
            if (string.IsNullOrEmpty(refreshToken)) return false;

            try
            {
                SetTokens(Send(HttpMethod.Post, "api/auth/refresh", new JObject { { "refreshToken", refreshToken } }, false));
                return true;
            }
            catch (Exception)
            {
                // Any failure, such as an HTTP error or a network error, drops both tokens,
                // leaving the adapter signed out.
                _accessToken = _refreshToken = null;
                return false;
            }
        }

        public byte[] GetEntropy(string entropyString)
        {
            // A null string gives an empty byte array.
            return Encoding.UTF8.GetBytes(entropyString ?? string.Empty);
        }

        /// <summary>
        /// The id is appended only when it is non-zero. For example, service "a", method "b" and id
        /// 5 give "api/a/b/5". The method name is upper-cased, so "post" and "POST" are treated
        /// alike.
        /// </summary>
        public JToken ExecuteMethod(string service, string methodName, JToken parameters, long id = 0, string httpMethod = "POST")
        {
            var path = "api/" + service + "/" + methodName + (id != 0 ? "/" + id : string.Empty);
            var method = new HttpMethod(httpMethod.ToUpperInvariant());
            // Every method except GET sends the parameters as a JSON body, using an empty object
            // when none are given.
            if (method != HttpMethod.Get) return Send(method, path, parameters ?? new JObject());

            // For GET, only a JObject becomes a query string. Array values are joined with commas,
            // so {"ids":[1,2]} becomes "ids=1%2C2". Any other token type sends no query.
            var query = (parameters as JObject)?.Properties()
                .Select(x => Uri.EscapeDataString(x.Name) + "=" + Uri.EscapeDataString(x.Value.Type == JTokenType.Array ? string.Join(",", x.Value) : x.Value.ToString()));

            return Send(method, path + (query != null && query.Any() ? "?" + string.Join("&", query) : string.Empty), null);
        }

        public T ExecuteMethod<T>(string service, string methodName, JToken parameters, long id = 0, string httpMethod = "POST")
        {
            var result = ExecuteMethod(service, methodName, parameters, id, httpMethod);
            // An empty reply or a JSON null gives default(T) instead of a conversion attempt.
            return result == null || result.Type == JTokenType.Null ? default(T) : result.ToObject<T>();
        }

        public T GetObject<T>(long id)
        {
            return GetObject(id).ToObject<T>();
        }

        public JObject GetObject(long id)
        {
            return (JObject)Send(HttpMethod.Get, "api/objects/" + id, null);
        }

        public JObject SendObject(string methodName, JContainer parameters, string service = null)
        {
            return Send(HttpMethod.Post, "api/" + (service ?? "objects") + "/" + methodName, parameters) as JObject;
        }

        /// <summary>
        /// Returns one page of a folder's objects. The caller loops over pages until it has all of
        /// them.
        /// </summary>
        public JObject GetObjectIdsByPathId(int pathId, int page)
        {
            return (JObject)Send(HttpMethod.Get, "api/folders/" + pathId + "/objects?page=" + page, null);
        }

        public List<IObjectType> GetSystemCategories()
        {
            return GetCategories(true);
        }

        public List<IObjectType> GetMenuCategories()
        {
            return GetCategories(false);
        }

        /// <summary>
        /// Builds a tree under a synthetic root with id 0. Each top-level entry of the reply
        /// becomes a child of the root, and its "items" are added recursively by ToObjectType.
        /// </summary>
        public IObjectType GetAllCategoriesAndTypes(bool onlyAvailableTypes = true)
        {
            var root = new ObjectType(0, string.Empty, true);
            // bool.ToString gives "True" or "False", so it is lower-cased to "true" or "false" for
            // the query.
            var categories = (JArray)Send(HttpMethod.Get, "api/objecttypes/tree?onlyAvailable=" + onlyAvailableTypes.ToString().ToLower(), null);
            root.AddDependedTypes(categories.Select(x => ToObjectType(x, root)));

            return root;
        }

        public IObjectType GetObjectTypes(long id = 0)
        {
            // Id 0 means the whole type tree. Any other id returns that single type and its
            // subtree, with no parent.
            if (id == 0) return GetAllCategoriesAndTypes();

            return ToObjectType(Send(HttpMethod.Get, "api/objecttypes/" + id, null), null);
        }

        public JObject GetObjectTemplate(long typeId)
        {
            return (JObject)Send(HttpMethod.Get, "api/templates/" + typeId, null);
        }

        public async Task<long> UploadFile(string path)
        {
            // Checked here because the upload goes through FileUploadClient, not Send, which would
            // otherwise do the check.
            EnsureSignedIn();
            var serverUri = new Uri(_serverUrl);
            var client = new FileUploadClient(serverUri, serverUri, new CookieContainer(), UserAgent);
            var uploaded = await client.Upload(path).ConfigureAwait(false);
            if (uploaded == null) throw new Exception("File " + path + " is not uploaded");

            return uploaded.Value<long>("id");
        }

        public void RemoveFile(long clientFileId)
        {
            Send(HttpMethod.Delete, "api/files/" + clientFileId, null);
        }

        public JObject CreateObject(JObject args)
        {
            return (JObject)Send(HttpMethod.Post, "api/objects", args);
        }

        public JObject CreateObject(JObject args, IEnumerable<string> bimElements)
        {
            // The arguments are cloned so the caller's object does not get the bimElementIds
            // property. A null element list is sent as an empty array.
            var body = (JObject)args.DeepClone();
            body["bimElementIds"] = new JArray(bimElements ?? Enumerable.Empty<string>());

            return CreateObject(body);
        }

        /// <summary>
        /// Maps each attribute to a JSON object. Relation values go under "relationValue" and every
        /// other value is cast to ObjectAttributeSimpleValue and goes under "value". It returns the
        /// id from the created object.
        /// </summary>
        public long CreateObject(CreateLpObjectArgs args)
        {
            var attributes = new JArray(args.AttributeValues.Select(x =>
            {
                var attribute = new JObject { { "attributeId", x.AttributeId }, { "knownId", x.AttributeKnownId } };
                if (x is ObjectAttributeRelationValue relation) attribute["relationValue"] = new JArray(relation.RelationValue);
                else attribute["value"] = ((ObjectAttributeSimpleValue)x).Value;
                return attribute;
            }));
            var body = new JObject { { "objectTypeId", args.ObjectTypeId }, { "name", args.Name }, { "attributes", attributes } };

            return CreateObject(body, args.BimElementIds).Value<long>("id");
        }

        public void EditObject(long id, List<IValue> values)
        {
            // Each value is converted by its ValueType in ToJson and keyed by its KnownId.
            var attributes = new JArray(values.Select(x => new JObject { { "knownId", x.KnownId }, { "value", ToJson(x) } }));
            Send(HttpMethod.Post, "api/objects/" + id + "/edit", new JObject { { "attributes", attributes } });
        }

        public void AppendObjectsByAttribute(long objectId, string attributeKnownId, List<string> objectIds)
        {
            // Distinct drops repeated ids, so ["a","b","a"] is sent as ["a","b"].
            Send(HttpMethod.Post, "api/objects/" + objectId + "/relations", new JObject { { "knownId", attributeKnownId }, { "ids", new JArray(objectIds.Distinct()) } });
        }

        public void Archive(long id)
        {
            Send(HttpMethod.Post, "api/objects/" + id + "/archive", new JObject());
        }

        public void UnArchive(long id)
        {
            Send(HttpMethod.Post, "api/objects/" + id + "/unarchive", new JObject());
        }

        public void Delete(long id)
        {
            Send(HttpMethod.Delete, "api/objects/" + id, null);
        }

        public User Me()
        {
            return Send(HttpMethod.Get, "api/users/me", null).ToObject<User>();
        }

        public List<IUser> GetEmployees()
        {
            return Send(HttpMethod.Get, "api/users", null).ToObject<List<User>>().Cast<IUser>().ToList();
        }

        public List<IUser> GetAllEmployees()
        {
            return Send(HttpMethod.Get, "api/users?all=true", null).ToObject<List<User>>().Cast<IUser>().ToList();
        }

        private List<IObjectType> GetCategories(bool system)
        {
            var categories = (JArray)Send(HttpMethod.Get, "api/objecttypes/categories?system=" + system.ToString().ToLower(), null);
            // Flat list with no hierarchy, unlike GetAllCategoriesAndTypes.
            return categories.Select(x => (IObjectType)new ObjectType(x.Value<long>("id"), x.Value<string>("name"), x.Value<bool>("isAbstract"))).ToList();
        }

        private static IObjectType ToObjectType(JToken type, IObjectType parent)
        {
            var objectType = new ObjectType(type.Value<long>("id"), type.Value<long>("categoryId"), type.Value<string>("fullName"), parent);
            // Recursion follows "items" arrays to any depth. A missing or non-array "items" leaves
            // the type without children.
            if (type["items"] is JArray items) objectType.AddDependedTypes(items.Select(x => ToObjectType(x, objectType)));

            return objectType;
        }

        private static JToken ToJson(IValue value)
        {
            switch (value.ValueType)
            {
                case ValueType.Relation:
                    // A single relation is still sent as an array: one element when set, empty
                    // when there is none.
                    return new JArray(value.ValueAsRelation()?.ToString() is string id ? new[] { id } : new string[0]);
                case ValueType.RelationMultiple:
                    return new JArray(value.ValueAsMultiplyRelation() ?? new List<string>());
                case ValueType.Date:
                    return value.ValueAsDate()?.ToFormattedString();
                case ValueType.DateTime:
                    // Date-time values are converted to UTC before formatting, while plain dates
                    // are sent as they are.
                    return value.ValueAsDateTime()?.ToUniversalTime().ToFormattedString();
                case ValueType.Boolean:
                    // Booleans are sent as the .NET text form "True" or "False", not as a JSON
                    // boolean.
                    return value.ValueAsBool()?.ToString();
                default:
                    return value.ValueAsString();
            }
        }

        private void SetTokens(JToken tokens)
        {
            _accessToken = tokens.Value<string>("accessToken");
            _refreshToken = tokens.Value<string>("refreshToken");
            // Only the access token is copied to the settings. The refresh token stays in memory.
            Settings.Default.AccessToken = _accessToken;
        }

        private void EnsureSignedIn()
        {
            if (!IsSignedIn) throw new InvalidOperationException("Not signed in to the workplace");
        }

        /// <summary>
        /// Blocks the calling thread until the response has been read. A status outside the success
        /// range throws with the status code, reason, method, path and the response text. An empty
        /// or whitespace body returns null, and anything else is parsed as JSON.
        /// </summary>
        private JToken Send(HttpMethod method, string path, JToken body, bool authorized = true)
        {
            // This check runs before the header is built, so a token refreshed by IsSignedIn is
            // the one that gets sent.
            if (authorized) EnsureSignedIn();

            var request = new HttpRequestMessage(method, _serverUrl + path);
            request.Headers.UserAgent.ParseAdd(UserAgent);
            if (authorized) request.Headers.Add("Authorization", "Bearer " + _accessToken);
            // The body is sent as compact UTF-8 JSON. GET calls pass null and send no body.
            if (body != null) request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");

            using (var response = _httpClient.SendAsync(request).ConfigureAwait(false).GetAwaiter().GetResult())
            {
                var text = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"{(int)response.StatusCode} {response.ReasonPhrase}: {method} {path}{Environment.NewLine}{text}");

                return string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
            }
        }
    }
}
