/*
 * Mutable data holder implementing ICyraliaObjectAttribute; every member is an auto-property with
 * a public setter and no logic, so each stays at its type default until assigned.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model.Template
{
    public class CyraliaObjectAttribute : ICyraliaObjectAttribute
    {
        public bool IsRequired { get; set; }
        public string Name { get; set; }
        public string KnownId { get; set; }
        public long Id { get; set; }
        public ValueType DataType { get; set; }
        public long? RelatedObjectTypeId { get; set; }
        public long? RelatedObjectValue { get; set; }
        public RelationType RelationType { get; set; }
        public long? RelationMultiplicity { get; set; }
        /// <summary>
        /// Keyed by string with string values; left null unless a caller assigns a dictionary.
        /// </summary>
        public IDictionary<string, string> ListOfValues { get; set; }
        public bool? IsAnySubTypeAvailable { get; set; }
        public bool IsEditable { get; set; }
    }
} 
