/*
 * Reads folder data through the workplace adapter's generic ExecuteMethod, passing the verb GET on
 * the folders resource. The result is returned as a JObject, or as null when it is not one.
 */
using RenreRio.Sync.Model.Adapters;
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Adapters.Folders
{
    public class RenreRioFolderAdapter : IRenreRioFolderAdapter
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        public RenreRioFolderAdapter(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
        }

        public JObject GetObjectPaths(long objectCategoryId)
        {
            return _workplaceAdapter.ExecuteMethod("folders", "tree", new JObject
            {
                { "menuObjectTypeId", objectCategoryId },
                { "countObjects", "false" },
            }, 0L, "GET") as JObject;
        }

        /// <summary>
        /// Passes the folder id in the argument where GetObjectPaths passes 0, and uses an empty
        /// method name.
        /// </summary>
        public JObject GetObjectPathDefinition(long folderId)
        {
            return _workplaceAdapter.ExecuteMethod("folders", "", new JObject(), folderId, "GET") as JObject;
        }
    }
}
