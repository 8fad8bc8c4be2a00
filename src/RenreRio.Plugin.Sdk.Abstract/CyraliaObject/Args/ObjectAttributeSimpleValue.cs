/*
 * Attribute value that carries one plain string value.
 */
namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args
{
    public class ObjectAttributeSimpleValue:ObjectAttributeValue
    {
        public string Value { get; set; }
    }
}
