/*
 * Shows the client building and the RenreRio building side by side in two tree views, filled from
 * a CompareViewModel. When the DataContext becomes such a view model, both trees load its current
 * nodes. The control also subscribes to VisibleItemsUpdated, so every later recomputation of the
 * nodes is pushed into the trees.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// Здание клиента и здание RenreRio рядом
    /// </summary>
    public class CompareBuildingsControl : UserControl
    {
        private readonly TreeListView _clientTree = new TreeListView { TreeListName = "Client" };
        private readonly TreeListView _cyraliaTree = new TreeListView { TreeListName = "RenreRio" };

        public CompareBuildingsControl()
        {
            // Both trees share this template: each node's children come from ChildrenItems and its
            // text from DisplayName, so nesting follows the node hierarchy at every depth.
            var template = new HierarchicalDataTemplate(typeof(INodeBase)) { ItemsSource = new Binding(nameof(INodeBase.ChildrenItems)) };
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(nameof(INodeBase.DisplayName)));
            template.VisualTree = text;
            _clientTree.ItemTemplate = template;
            _cyraliaTree.ItemTemplate = template;

            var grid = new Grid();
            // Both columns use the default star width, so the two trees split the width equally.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            // Only the second tree needs a column set. The first stays in column 0 by default.
            Grid.SetColumn(_cyraliaTree, 1);
            grid.Children.Add(_clientTree);
            grid.Children.Add(_cyraliaTree);
            Content = grid;

            DataContextChanged += (sender, e) =>
            {
                // Any other DataContext, including null, is ignored, and the trees keep whatever
                // they showed last.
                if (!(e.NewValue is CompareViewModel viewModel)) return;

                Show(viewModel);
                // Dispatcher.Invoke runs Show on the control's UI thread, whichever thread raised
                // the event.
                viewModel.VisibleItemsUpdated += (o, args) => Dispatcher.Invoke(() => Show(viewModel));
            };
        }

        private void Show(CompareViewModel viewModel)
        {
            // The view model replaces these lists on each update, so reassigning ItemsSource is
            // what makes the trees show new data.
            _clientTree.ItemsSource = viewModel.NodesClientBuilding;
            _cyraliaTree.ItemsSource = viewModel.NodesCyraliaBuilding;
        }
    }
}
