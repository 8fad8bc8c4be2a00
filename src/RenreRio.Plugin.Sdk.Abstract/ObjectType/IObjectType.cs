/*
 * Object type contract: id, category, name, abstract flag, parent type, and a list of depended
 * types that grows through AddDependedTypes.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.ObjectType
{
    /// <summary>
    /// Интерфейс id-шабликов m'таблицы
    /// </summary>
    public interface IObjectType
    {
        long Id { get; }

        long CategoryId { get; }

        string Name { get; }

        string CategoryName { get; }

        bool IsAbstract { get; }

        IObjectType Parent { get; }

        /// <summary>
        /// Getter only; extend the list through AddDependedTypes.
        /// </summary>
        List<IObjectType> DependedTypes { get; }

        void AddDependedTypes(IEnumerable<IObjectType> dependedTypes);

        string FullName { get; }
    }
}
