/*
 * Plain data holder pairing a numeric object type id with a full name.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;

namespace RenreRio.Sync.Model
{
    public class BindedObjectType:IBindedObjectType
    {
        public int ObjectTypeId { get; set; }
        public string FullName { get; set; }
    }
}
