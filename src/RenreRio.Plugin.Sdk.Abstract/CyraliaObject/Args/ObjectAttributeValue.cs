/*
 * Abstract base for attribute values, identified by numeric id and known id.
 */
namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args
{
    public abstract class ObjectAttributeValue
    {
        public long AttributeId { get; set; }

        public string AttributeKnownId { get; set; }
    }
}
