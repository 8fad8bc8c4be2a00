using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Comparison
{
    /// <summary>
    /// A tree node for comparison output. ParentNode links upward and ChildrenItems links downward.
    /// </summary>
    public interface INodeBase
    {
        /// <summary>
        /// Сравниваемый объект
        /// </summary>
        IBaseObject BaseObject { get; set; }

        /// <summary>
        /// Родительский объект
        /// </summary>
        INodeBase ParentNode { get; set; }

        /// <summary>
        /// Дочерние объекты
        /// </summary>
        IEnumerable<INodeBase> ChildrenItems { get; }

        /// <summary>
        /// Отображаемое имя
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Тип сравнения
        /// </summary>
        DistinctionType DistinctionType { get; set; }

        /// <summary>
        /// Различия
        /// </summary>
        IEnumerable<IDistinction> Distinctions { get; set; }

        /// <summary>
        /// Синхронизационный Id-шник объекта
        /// </summary>
        string SyncIdObject { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// ChildrenItems is read-only, so through this interface children change only by Add,
        /// AddRange, Remove and RemoveAll.
        /// </summary>
        void Add(INodeBase node);

        void AddRange(IEnumerable<INodeBase> nodes);

        void Remove(INodeBase node);

        void RemoveAll();
    }
}
