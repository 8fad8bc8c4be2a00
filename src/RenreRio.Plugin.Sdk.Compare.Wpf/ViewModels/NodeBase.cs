/*
 * Holds a comparison tree node's data and keeps its child list deduplicated and ordered after each
 * insertion. Add and AddRange append, then Sort drops nulls, keeps the first node per SyncIdObject
 * and Name pair, and orders by concrete type name descending, then by Name. Remove filters by
 * SyncIdObject, and RemoveAll clears in place. The empty sealed subclasses exist only as distinct
 * type names that drive that ordering.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels
{
    public abstract class NodeBase : INodeBase
    {
        /// <summary>
        /// Sort and Remove replace this list rather than changing it, so a ChildrenItems reference
        /// taken earlier keeps the old contents.
        /// </summary>
        private List<INodeBase> _childrenItems;

        public NodeBase()
        {
            _childrenItems = new List<INodeBase>();
        }

        #region INodeBase

        public IBaseObject BaseObject { get; set; }

        public INodeBase ParentNode { get; set; }

        public string SyncIdObject { get; set; }

        public string DisplayName { get; set; }

        public string Name { get; set; }

        public IEnumerable<INodeBase> ChildrenItems => _childrenItems;

        public DistinctionType DistinctionType { get; set; }

        public IEnumerable<IDistinction> Distinctions { get; set; }

        public void Add(INodeBase node)
        {
            _childrenItems.Add(node);
            Sort();
        }

        public void AddRange(IEnumerable<INodeBase> nodes)
        {
            _childrenItems.AddRange(nodes);
            Sort();
        }

        public void Remove(INodeBase node)
        {
            // Drops every child with the same SyncIdObject, not just this instance.
            _childrenItems = _childrenItems.Where(n => n.SyncIdObject != node.SyncIdObject).ToList();
        }

        public void RemoveAll()
        {
            _childrenItems.Clear();
        }

        #endregion

        private void Sort()
        {
            // Type names sort descending, so children come out as NodeRoom, NodeLevel,
            // NodeEquipmentOutside, NodeEquipment, then NodeBuilding.
            _childrenItems = _childrenItems.Where(n => n != null)
                                           .GroupBy(n => new {n.SyncIdObject, n.Name})
                                           .Select(g => g.First())
                                           .OrderByDescending(n => n.GetType()
                                                                    .Name)
                                           .ThenBy(n => n.Name)
                                           .ToList();
        }
    }

    public sealed class NodeBuilding : NodeBase
    {
    }

    public sealed class NodeEquipment : NodeBase
    {
    }

    public sealed class NodeLevel : NodeBase
    {
    }

    public sealed class NodeRoom : NodeBase
    {
    }
}
