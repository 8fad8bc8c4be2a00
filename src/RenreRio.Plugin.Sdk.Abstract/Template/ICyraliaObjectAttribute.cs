/*
 * Describes one template attribute: identity, data type, required and editable flags, relation
 * settings and a string-keyed list of values.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Plugin.Sdk.Abstract.Template
{
    public interface ICyraliaObjectAttribute
    {
        bool IsRequired { get; }

        string Name { get; }
        string KnownId { get; }
        long Id { get; }
        /// <summary>
        /// Resolves to the SDK's Value.ValueType enum through the using directive, because System
        /// is not imported here.
        /// </summary>
        ValueType DataType { get; }
        long? RelatedObjectTypeId { get; }
        long? RelatedObjectValue { get; }
        RelationType RelationType { get; }
        long? RelationMultiplicity { get; }
        IDictionary<string, string> ListOfValues { get; }
        bool? IsAnySubTypeAvailable { get; }

        bool IsEditable { get; }
    }
}
