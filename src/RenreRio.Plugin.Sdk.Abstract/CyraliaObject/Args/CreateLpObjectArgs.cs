/*
 * Argument bag for creating an object: type id, name, attribute values and the ids of BIM elements
 * to link.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args
{
    public class CreateLpObjectArgs
    {
        public long ObjectTypeId { get; set; }

        public string Name { get; set; }

        public List<ObjectAttributeValue> AttributeValues { get; set; }

        public IEnumerable<string> BimElementIds { get; set; }
    }
}
