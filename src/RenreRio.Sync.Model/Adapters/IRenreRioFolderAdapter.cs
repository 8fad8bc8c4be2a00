/*
 * Returns folder path data as raw JObject, looked up by object category id or by folder id.
 */
using Newtonsoft.Json.Linq;

namespace RenreRio.Sync.Model.Adapters
{
    public interface IRenreRioFolderAdapter
    {
        JObject GetObjectPaths(long objectCategoryId);

        JObject GetObjectPathDefinition(long folderId);
    }
}
