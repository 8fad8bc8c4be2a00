/*
 * Builds two parallel display trees from the client building and the Cyralia building and prepares
 * them to be shown side by side. Each tree follows the building's levels, rooms and equipment.
 * GetNodes drives one full pass over both trees. It rebuilds the root lists, attaches comparison
 * results (inserting placeholder nodes for objects found on only one side), prunes nodes by the
 * selected object-type and distinction-type filters, and reorders Cyralia children to follow the
 * client order. Nodes in the two trees are matched throughout by SyncIdObject, using a depth-first
 * lookup.
 */
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Compare.Wpf.Views;
using RenreRio.Sync.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels.Nodes
{
    public class NodeViewer
    {
        private Building _clientBuilding;
        private Building _cyraliaBuilding;
        /// <summary>
        /// Read on every GetNodes call, so each pass re-applies all results to freshly built trees.
        /// </summary>
        private IEnumerable<IComparisonResult> _comparisonResults;

        /// <summary>
        /// Only references to the filter collections are kept, so IsSelection is read again on each
        /// GetNodes call and selection changes take effect on the next rebuild.
        /// </summary>
        private IEnumerable<TypeFilter> _filtersTypes;
        private IEnumerable<DistinctionFilter> _filterDistinctionTypes;

        /// <summary>
        /// These two lists are created once and cleared and refilled by GetNodes, so the public
        /// properties always expose the same list instances.
        /// </summary>
        private List<INodeBase> _nodesClientBuilding;
        private List<INodeBase> _nodesCyraliaBuilding;

        public IEnumerable<INodeBase> NodesClientBuilding
        {
            get => _nodesClientBuilding;
        }

        public IEnumerable<INodeBase> NodesCyraliaBuilding
        {
            get => _nodesCyraliaBuilding;
        }

        public NodeViewer(
            Building clientBuild,
            Building cyraliaBuild,
            IEnumerable<IComparisonResult> comparisonResults,
            IEnumerable<TypeFilter> filtersTypes,
            IEnumerable<DistinctionFilter> filterDistinctionTypes)
        {
            _clientBuilding = clientBuild;
            _cyraliaBuilding = cyraliaBuild;
            _comparisonResults = comparisonResults;
            _nodesClientBuilding = new List<INodeBase>();
            _nodesCyraliaBuilding = new List<INodeBase>();
            _filtersTypes = filtersTypes;
            _filterDistinctionTypes = filterDistinctionTypes;
        }

        public void GetNodes()
        {
            // Clearing first means repeated calls replace the trees rather than appending a second
            // root to each list.
            _nodesClientBuilding.Clear();
            _nodesCyraliaBuilding.Clear();

            // создать головную ноде
            _nodesClientBuilding.Add(GetNode<Building, NodeBuilding>(_clientBuilding, null));
            // Each list ends up with exactly one root, the building node, which has no parent; the
            // filters below never remove a root because removal goes through ParentNode.
            _nodesCyraliaBuilding.Add(GetNode<Building, NodeBuilding>(_cyraliaBuilding, null));

            // Добавление дифересаниций
            AddComparisonResults(_nodesClientBuilding, _nodesCyraliaBuilding);

            // Изменение по фильтрам - начало
            List<Type> selectedTypes = _filtersTypes.Where(f => f.IsSelection).Select(f => f.Type).ToList();
            ChangeByFilterTypes(_nodesClientBuilding, selectedTypes);
            ChangeByFilterTypes(_nodesCyraliaBuilding, selectedTypes);

            IEnumerable<DistinctionType> selectedFilterDistinctionTypes = _filterDistinctionTypes
                .Where(f => f.IsSelection)
                .SelectMany(f => f.Distinctions);
            // Materialized once so the recursive filter calls do not re-run the Where/SelectMany
            // query on every Contains check.
            ChangeByFilterDistinctions(_nodesClientBuilding, _nodesCyraliaBuilding, selectedFilterDistinctionTypes.ToList());
            // Изменение по фильтрам - конец

            SortNodes();
        }

        /// <summary>
        /// Creates a node of type N for the object, marked Equal by default, and recursively builds
        /// its children. Building yields levels followed by outside equipment, Level yields rooms,
        /// and Room yields equipment. The typeof(T) checks mean children are built only when T is
        /// exactly that class. A null object gives an empty N with no data and no parent.
        /// </summary>
        public N GetNode<T, N>(T originObject, INodeBase parentNode) where T : IBaseObject where N : INodeBase, new()
        {
            if (originObject == null)
                return new N();

            N targetNode = new N
            {
                SyncIdObject = originObject.SyncId,
                DistinctionType = DistinctionType.Equal,
                DisplayName = originObject.Name,
                Name = originObject.Name,
                BaseObject = originObject,
                ParentNode = parentNode
            };

            if (typeof(T) == typeof(Building) && originObject is Building build)
            {
                // Достаем все этажи
                IEnumerable<NodeLevel> nodeChildren = build.Levels.Select(obj => GetNode<Level, NodeLevel>(obj, targetNode));
                targetNode.AddRange(nodeChildren);
                // Достаем всё внешнее оборудование
                var nodeEquipment = build.EquipmentOutside.Select(obj => 
                GetNode<EquipmentInstance, NodeEquipmentOutside>(obj, targetNode));
                targetNode.AddRange(nodeEquipment);
            }
            if (typeof(T) == typeof(Level) && originObject is Level level)
            {
                // Достаем все комнаты
                IEnumerable<NodeRoom> nodeChildren = level.Rooms.Select(obj => GetNode<Room, NodeRoom>(obj, targetNode));
                targetNode.AddRange(nodeChildren);
            }
            if (typeof(T) == typeof(Room) && originObject is Room room)
            {
                // Достаем всё оборудование
                IEnumerable<NodeEquipment> equip = room.Equipment.Select(obj => GetNode<EquipmentInstance, NodeEquipment>(obj, targetNode));
                targetNode.AddRange(equip);
            }

            return targetNode;
        }

        /// <summary>
        /// Получение нужной ноды по ее типу
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="parentNode"></param>
        /// <returns></returns>
        private INodeBase GetNode(IBaseObject baseObject, INodeBase parentNode)
        {
            if (baseObject is Building build)
                return GetNode<Building, NodeBuilding>(build, parentNode);
            else if (baseObject is Level level)
                return GetNode<Level, NodeLevel>(level, parentNode);
            else if (baseObject is Room room)
                return GetNode<Room, NodeRoom>(room, parentNode);
            else if (baseObject is EquipmentInstance equipment)
                return GetNode<EquipmentInstance, NodeEquipment>(equipment, parentNode);

            return null;
        }

        /// <summary>
        /// Добавление дифересаниций к нодам
        /// </summary>
        /// <param name="nodesOrigin">Ноды здания заказчика</param>
        /// <param name="nodesTarget">Ноды здания Cyralia</param>
        private void AddComparisonResults(List<INodeBase> nodesOrigin, List<INodeBase> nodesTarget)
        {
            foreach (IComparisonResult comp in _comparisonResults)
            {
                // Если комп результат был найден при сравнении - объект не найден у заказчика
                if (comp.DistinctionType == DistinctionType.OriginObjectNotFound)
                {
                    INodeBase parentNode = GetNode(nodesOrigin, comp.Target.Parent.SyncId);
                    if (parentNode != null)
                    {
                        INodeBase child = GetNode(comp.Target, parentNode);
                        var nodeWithDistinction = GetNode(comp.Target, parentNode);
                        if (nodeWithDistinction != null)
                        {
                            // Если нода уже создана
                            var item = parentNode.ChildrenItems.Where(n => n.SyncIdObject == nodeWithDistinction.SyncIdObject);
                            if (item.Any())
                            {
                                // Уже был найден элемент до этого
                                item.First().DisplayName = GetDisplayName(item.First().DisplayName, comp.DistinctionType);

                                item.First().DistinctionType = comp.DistinctionType;
                                item.First().Distinctions = comp.Distinctions;
                            }
                            else
                            {
                                // создаем ноду
                                nodeWithDistinction.DisplayName = GetDisplayName(child.DisplayName, comp.DistinctionType);
                                nodeWithDistinction.DistinctionType = comp.DistinctionType;
                                nodeWithDistinction.Distinctions = comp.Distinctions;
                                // The inserted node brings its whole subtree with it, because
                                // GetNode builds the children recursively; those children keep the
                                // default Equal state.
                                parentNode.Add(nodeWithDistinction);
                            }
                        }
                    }
                }
                else if (comp.DistinctionType == DistinctionType.TargetObjectNotFound)
                {
                    INodeBase parentNode = GetNode(nodesTarget, comp.Origin.Parent.SyncId);
                    if (parentNode != null)
                    {
                        INodeBase child = GetNode(comp.Origin, parentNode);
                        var nodeWithDistinction = GetNode(comp.Origin, parentNode);
                        if (nodeWithDistinction != null)
                        {
                            // Если нода уже создана
                            var item = parentNode.ChildrenItems.Where(n => n.SyncIdObject == nodeWithDistinction.SyncIdObject);
                            if (item.Any())
                            {
                                // Уже был найден элемент до этого
                                item.First().DisplayName = GetDisplayName(item.First().DisplayName, comp.DistinctionType);

                                item.First().DistinctionType = comp.DistinctionType;
                                item.First().Distinctions = comp.Distinctions;
                            }
                            else
                            {
                                // создаем ноду
                                nodeWithDistinction.DisplayName = GetDisplayName(child.DisplayName, comp.DistinctionType);
                                nodeWithDistinction.DistinctionType = comp.DistinctionType;
                                nodeWithDistinction.Distinctions = comp.Distinctions;
                                parentNode.Add(nodeWithDistinction);
                            }
                        }
                    }
                }
                else
                {
                    // Changed values, parents or BIM references are looked up by the target's own
                    // SyncId and annotated in place; the client tree is left unchanged for these
                    // results.
                    var node = GetNode(nodesTarget, comp.Target.SyncId);
                    if (node != null)
                    {
                        node.DisplayName = GetDisplayName(node.DisplayName, comp.DistinctionType);
                        node.DistinctionType = comp.DistinctionType;
                        node.Distinctions = comp.Distinctions;
                    }
                }
            }
        }

        /// <summary>
        /// Изменения в ноде по фильтрам - тип объекта
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="selectedObjectTypes"></param>
        public void ChangeByFilterTypes(IEnumerable<INodeBase> nodes, IEnumerable<Type> selectedObjectTypes)
        {
            // Iterates over a copy because the collection passed in is usually a parent's
            // ChildrenItems, which Remove changes during the loop.
            foreach (var node in nodes.ToArray())
            {
                Type nodeType = node.BaseObject.GetType();
                if (!selectedObjectTypes.Contains(nodeType) && nodeType != typeof(Building) && nodeType != typeof(Level))
                    if (node.ParentNode != null)
                        node.ParentNode.Remove(node);
                // The recursion still walks the children of a node that was just detached, so its
                // whole subtree is processed.
                ChangeByFilterTypes(node.ChildrenItems, selectedObjectTypes);
            }
        }

        /// <summary>
        /// Изменения в ноде по фильтрам - тип различия
        /// </summary>
        /// <param name="mainNodes"></param>
        /// <param name="secondaryNodes"></param>
        /// <param name="selectedDistinctionTypes"></param>
        private void ChangeByFilterDistinctions(IEnumerable<INodeBase> mainNodes, IEnumerable<INodeBase> secondaryNodes, IEnumerable<DistinctionType> selectedDistinctionTypes)
        {
            foreach (var mainNode in mainNodes)
            {
                var node = GetNode(secondaryNodes, mainNode.SyncIdObject);

                if (mainNode == null || node == null)
                    continue;

                // The flattened lists include the node itself plus all descendants, so a node
                // counts as differing if anything below it differs.
                List<INodeBase> nodeAll = FindingDistinctionsChildNodes(mainNode).ToList();
                List<INodeBase> nodeAllSecondary = FindingDistinctionsChildNodes(node).ToList();

                List<INodeBase> nodeDistinctionDest = nodeAll.Where(n => selectedDistinctionTypes.Contains(n.DistinctionType)).ToList();
                List<INodeBase> nodeDistinctionDestSecondary = nodeAllSecondary.Where(n => selectedDistinctionTypes.Contains(n.DistinctionType)).ToList();

                List<INodeBase> nodeDistinction = nodeDistinctionDest.Where(n => n.DistinctionType != DistinctionType.Equal).ToList();
                List<INodeBase> nodeDistinctionSecondary = nodeDistinctionDestSecondary.Where(n => n.DistinctionType != DistinctionType.Equal).ToList();

                List<INodeBase> nodeDistinctionEqually = nodeDistinctionDest.Where(n => n.DistinctionType == DistinctionType.Equal).ToList();
                List<INodeBase> nodeDistinctionEquallySecondary = nodeDistinctionDestSecondary.Where(n => n.DistinctionType == DistinctionType.Equal).ToList();

                // Если не выделен фильтр "Типы различия" - "Без отличий"
                if (!selectedDistinctionTypes.Contains(DistinctionType.Equal))
                {
                    // With Equal not selected, the Dest lists contain no Equal nodes, so this
                    // holds only when both lists are empty. For example, if Changed is selected
                    // and neither subtree has a changed node, the pair is removed.
                    if (nodeDistinctionDest.Count == nodeDistinctionEqually.Count && nodeDistinctionDestSecondary.Count == nodeDistinctionEquallySecondary.Count)
                        // Убираем ноды, если количество найденых нод без различия равно количеству нод с различием
                        RemoveNodes(mainNode, node);
                }
                else
                {
                    // With Equal selected, a pair whose subtrees are entirely Equal is kept, and
                    // its children are not filtered further.
                    if (nodeAll.Count == nodeDistinctionEqually.Count && nodeAllSecondary.Count == nodeDistinctionEquallySecondary.Count)
                        continue;
                    // A pair that has differences, none of them of a selected type, is removed.
                    if (!nodeDistinction.Any() && !nodeDistinctionSecondary.Any())
                        RemoveNodes(mainNode, node);
                }

                ChangeByFilterDistinctions(mainNode.ChildrenItems, secondaryNodes, selectedDistinctionTypes);
            }
        }

        /// <summary>
        /// Detaches a client node and its Cyralia counterpart from their parents together, so the
        /// two trees keep the same rows.
        /// </summary>
        private void RemoveNodes(INodeBase node, INodeBase similarNode)
        {
            INodeBase parentNodeOne = node.ParentNode;
            INodeBase parentNodeTwo = similarNode.ParentNode;
            if (parentNodeOne != null || parentNodeTwo != null)
            {
                parentNodeOne.Remove(node);
                parentNodeTwo.Remove(similarNode);
            }
        }

        /// <summary>
        /// Поиск всех дочерних элементов
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        private IEnumerable<INodeBase> FindingDistinctionsChildNodes(INodeBase node)
        {
            List<INodeBase> nodes = new List<INodeBase>();
            nodes.Add(node);
            foreach (var child in node.ChildrenItems)
            {
                nodes.Add(child);
                nodes.AddRange(FindingDistinctionsChildNodes(child));
            }
            return nodes;
        }

        /// <summary>
        /// Поиск ноды по syncId
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="syncId"></param>
        /// <returns></returns>
        private INodeBase GetNode(IEnumerable<INodeBase> nodes, string syncId)
        {
            foreach (INodeBase node in nodes)
            {
                if (node.SyncIdObject == syncId)
                    return node;
                var item = GetNode(node.ChildrenItems, syncId);
                if (item != null)
                    return item;
            }
            return null;
        }

        private string GetDisplayName(string objectName, DistinctionType distinctionType)
        {
            switch (distinctionType)
            {
                case DistinctionType.OriginObjectNotFound:
                    // Both not-found cases use the same suffix, so the text alone does not show
                    // which side is missing the object.
                    return objectName + " (not found)";
                case DistinctionType.TargetObjectNotFound:
                    return objectName + " (not found)";
                case DistinctionType.TargetObjectValuesChanged:
                    return objectName + " (value is changed)";
                case DistinctionType.TargetObjectParentNotFound:
                    return objectName + " (parent is not found)";
                case DistinctionType.TargetObjectParentIsDifferent:
                    return objectName + " (parent is changed)";
                case DistinctionType.TargetObjectBimRefIsDifferent:
                    return objectName + " (bim reference is changed)";
                // Equal and any other distinction leave the name unchanged.
                default:
                    return objectName;
            }
        }

        #region Вынос в отдельный вьюмодель для просчетов
        /// <summary>
        /// Получить стоящий здание, в котором находится элемент
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        private IBaseObject GetParentBuilding(IBaseObject baseObject)
        {
            if (baseObject.Parent == null)
                return baseObject;
            return GetParentBuilding(baseObject.Parent);
        }
        #endregion

        /// <summary>
        /// Сортируем ноды в соответствии с одинаковой структурой
        /// </summary>
        private void SortNodes()
        {
            foreach (var mainNode in _nodesClientBuilding)
            {
                var secondaryNode = GetNode(_nodesCyraliaBuilding, mainNode.SyncIdObject);

                ReplaceChildrenItemsSecondaryNode(mainNode, secondaryNode);

                foreach (var mainNode2 in mainNode.ChildrenItems)
                {
                    var secondaryNode2 = GetNode(_nodesCyraliaBuilding, mainNode2.SyncIdObject);

                    ReplaceChildrenItemsSecondaryNode(mainNode2, secondaryNode2);

                    foreach (var mainNode3 in mainNode2.ChildrenItems)
                    {
                        var secondaryNode3 = GetNode(_nodesCyraliaBuilding, mainNode3.SyncIdObject);
                        ReplaceChildrenItemsSecondaryNode(mainNode3, secondaryNode3);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the Cyralia node's children to match the client children one-for-one. Each
        /// client child's SyncId becomes a slot, and the slot is filled with the Cyralia child of
        /// the same SyncId or left null. Cyralia children with no client match are dropped, and
        /// null entries act as empty placeholder rows. Example: client children A, B, C and Cyralia
        /// children C, A give A, null, C.
        /// </summary>
        private void ReplaceChildrenItemsSecondaryNode(INodeBase mainNode, INodeBase secondaryNode)
        {
            if (mainNode == null || secondaryNode == null)
                return;

            var positionalNodes = GetPositionsNodes(mainNode.ChildrenItems);

            foreach (INodeBase dictionaryNode in secondaryNode.ChildrenItems)
                if (positionalNodes.ContainsKey(dictionaryNode.SyncIdObject))
                    positionalNodes[dictionaryNode.SyncIdObject] = dictionaryNode;

            // All children are removed before re-adding so that only the aligned sequence remains.
            secondaryNode.RemoveAll();
            secondaryNode.AddRange(positionalNodes.Select(n => n.Value));
        }

        /// <summary>
        /// Получаем список позиций основных нод и заполняем их пустотой
        /// </summary>
        /// <param name="mainNodes"></param>
        /// <returns></returns>
        private Dictionary<string, INodeBase> GetPositionsNodes(IEnumerable<INodeBase> mainNodes)
        {
            Dictionary<string, INodeBase> positionalChildrenItems = new Dictionary<string, INodeBase>();

            foreach (INodeBase mainNode in mainNodes)
                positionalChildrenItems.Add(mainNode.SyncIdObject, null);

            return positionalChildrenItems;
        }
    }
}
