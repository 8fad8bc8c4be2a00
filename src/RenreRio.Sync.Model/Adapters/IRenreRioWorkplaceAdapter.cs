/*
 * Declares the workplace server session: opening a connection with credentials, signing in and
 * out, and checking or refreshing tokens. It also offers generic service calls returning JToken,
 * JObject or a typed result. Further members cover objects, categories, files and users.
 */
#region

using RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Value;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
// ReSharper disable UnusedMember.Local

#endregion

namespace RenreRio.Sync.Model.Adapters
{
    public interface IRenreRioWorkplaceAdapter
    {
        LpMetadata RenreRioMetadata { get; set; }
        /// <summary>
        /// id defaults to 0 and httpMethod to POST when a caller omits them.
        /// </summary>
        JToken ExecuteMethod(string service, string methodName, JToken parameters, long id = 0,
            string httpMethod = "POST");

        /// <summary>
        /// Same call as above, returning T instead of a raw JToken.
        /// </summary>
        T ExecuteMethod<T>(string service, string methodName, JToken parameters, long id = 0,
            string httpMethod = "POST");

        T GetObject<T>(long id);
        JObject GetObject(long id);

        /// <summary>
        /// service defaults to null when omitted.
        /// </summary>
        JObject SendObject(string methodName, JContainer parameters, string service = null);

        void Open(string serverUrl, string userName, string password);

        byte[] GetEntropy(string entropyString);

        void SignIn();
        void SignOut();

        bool CheckAccessToken(string accessToken);
        bool RefreshAccessToken(string refreshToken);

        bool IsSignedIn { get; }
        string CurrentServerUrl { get; }
        string CurrentUserName { get; }
        string CurrentWorkplaceName { get; }
        string CurrentWorkplaceUniqueId { get; }
        string CurrentWorkplaceTimeZone { get; }
        JObject GetObjectIdsByPathId(int pathId, int page);

        List<IObjectType> GetSystemCategories();

        /// <summary>
        /// Returns a single IObjectType; onlyAvailableTypes defaults to true.
        /// </summary>
        IObjectType GetAllCategoriesAndTypes(bool onlyAvailableTypes = true);

        IObjectType GetObjectTypes(long id = 0);

        JObject GetObjectTemplate(long typeId);

        /// <summary>
        /// Asynchronous; the returned task yields a long id.
        /// </summary>
        Task<long> UploadFile(string path);

        void RemoveFile(long clientFileId);

        JObject CreateObject(JObject args);

        /// <summary>
        /// Overload that also takes BIM element ids as strings.
        /// </summary>
        JObject CreateObject(JObject args, IEnumerable<string> bimElements);

        /// <summary>
        /// Typed-arguments overload returning only a long rather than a JObject.
        /// </summary>
        long CreateObject(CreateLpObjectArgs args);
        void EditObject(long id, List<IValue> values);

        List<IObjectType> GetMenuCategories();
        void AppendObjectsByAttribute(long objectId, string attributeKnownId, List<string> objectIds);

        void Archive(long id);
        void UnArchive(long id);
        void Delete(long id);

        User Me();

        List<IUser> GetEmployees();

        List<IUser> GetAllEmployees();
    }
}
