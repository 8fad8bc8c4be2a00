/*
 * Contract pairing an integer object type id with its full name string.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration
{
    public interface IBindedObjectType
    {
        int ObjectTypeId { get; set; }

        string FullName { get; set; }
    }
}
