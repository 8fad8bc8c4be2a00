/*
 * Builds the two node trees shown in the comparison: one for the client building and one for the
 * RenreRio building. It combines each adapter's current building, the comparer's latest results,
 * and the user-selected type and distinction filters. UpdateVisibleItems recomputes both trees
 * from scratch, stores them as lists and raises VisibleItemsUpdated, so views re-read the node
 * properties after each filter change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels.Nodes;
using RenreRio.Plugin.Sdk.Compare.Wpf.Views;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels
{
    /// <summary>
    /// Сравнение здания клиента и здания RenreRio: узлы обоих зданий по результатам сравнения и фильтрам
    /// </summary>
    public class CompareViewModel : ICompareViewModel
    {
        private readonly IClientBuildingAdapter _clientBuildingAdapter;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IObjectsComparer _comparer;

        public bool CanSyncBuildings { get; set; }

        /// <summary>
        /// One filter per shown model type, labelled with the type's name, all selected at the
        /// start, so levels, rooms and equipment instances are all visible at first.
        /// </summary>
        public List<TypeFilter> TypeFilters { get; } = new[] { typeof(Level), typeof(Room), typeof(EquipmentInstance) }
            .Select(x => new TypeFilter { Type = x, DisplayName = x.Name, IsSelection = true }).ToList();

        /// <summary>
        /// Each filter groups related DistinctionType values. Only "Equal" starts unselected, so
        /// objects that match in both buildings are hidden until the user turns it on.
        /// </summary>
        public List<DistinctionFilter> DistinctionFilters { get; } = new List<DistinctionFilter>
        {
            new DistinctionFilter { DisplayName = "Not found", IsSelection = true, Distinctions = new[] { DistinctionType.OriginObjectNotFound, DistinctionType.TargetObjectNotFound } },
            new DistinctionFilter { DisplayName = "Changed", IsSelection = true, Distinctions = new[] { DistinctionType.TargetObjectValuesChanged, DistinctionType.TargetObjectBimRefIsDifferent } },
            new DistinctionFilter { DisplayName = "Parent", IsSelection = true, Distinctions = new[] { DistinctionType.TargetObjectParentNotFound, DistinctionType.TargetObjectParentIsDifferent } },
            new DistinctionFilter { DisplayName = "Equal", IsSelection = false, Distinctions = new[] { DistinctionType.Equal } }
        };

        public IEnumerable<INodeBase> NodesClientBuilding { get; private set; } = Enumerable.Empty<INodeBase>();

        public IEnumerable<INodeBase> NodesCyraliaBuilding { get; private set; } = Enumerable.Empty<INodeBase>();

        public event EventHandler VisibleItemsUpdated;

        public CompareViewModel(IClientBuildingAdapter clientBuildingAdapter, IRenreRioBuildingAdapter renreRioBuildingAdapter, IObjectsComparer comparer)
        {
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
            _comparer = comparer;
        }

        public void UpdateVisibleItems()
        {
            // When the comparer has no results yet, an empty list is passed, so the trees are
            // built without comparison data instead of failing on null.
            var nodeViewer = new NodeViewer(_clientBuildingAdapter.CurrentBuilding, _renreRioBuildingAdapter.CurrentBuilding,
                _comparer.ComparisonResults ?? new List<IComparisonResult>(), TypeFilters, DistinctionFilters);
            // GetNodes has to run before the viewer's node properties are read, because it fills
            // them.
            nodeViewer.GetNodes();

            // ToList takes a snapshot, so the views bind to a fixed list per update, not to a
            // query that is re-evaluated.
            NodesClientBuilding = nodeViewer.NodesClientBuilding.ToList();
            NodesCyraliaBuilding = nodeViewer.NodesCyraliaBuilding.ToList();
            VisibleItemsUpdated?.Invoke(this, EventArgs.Empty);
        }
    }
}
