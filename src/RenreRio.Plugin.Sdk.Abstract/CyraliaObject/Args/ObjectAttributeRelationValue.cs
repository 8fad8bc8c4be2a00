/*
 * Attribute value that carries a list of string relation values.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject.Args
{
    public class ObjectAttributeRelationValue:ObjectAttributeValue
    {
        public List<string> RelationValue { get; set; }
    }
}
