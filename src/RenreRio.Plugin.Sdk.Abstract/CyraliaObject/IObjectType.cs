/*
 * Declares an object type's contract: numeric and textual identity, a category, a parent type, the
 * types it depends on, and a method accepting further depended types.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.CyraliaObject
{
    public interface IObjectType
    {
        long Id { get; }
        long CategoryId { get; }
        string Name { get; }
        string CategoryName { get; }
        IObjectType Parent { get; }
        IEnumerable<IObjectType> DependedTypes { get; }
        void AddDependedTypes(IEnumerable<IObjectType> dependedTypes);
        string FullName { get; }
    }
}
