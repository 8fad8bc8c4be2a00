/*
 * Keeps a pair of tree items in the same expanded state. Each handler copies IsExpanded from the
 * item named in its own name to the other item. The handlers take the signature of the routed
 * Expanded and Collapsed events. Because IsExpanded is a dependency property, assigning the value
 * it already holds raises no further event, so the mirrored event on the other item stops the
 * chain after one step.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// синхронизация двух TreeView
    /// </summary>
    public class NodeSynchronizer
    {
        /// <summary>
        /// The source item for the Item1 handlers and the target item for the Item2 handlers.
        /// </summary>
        private readonly TreeViewItem _treeListViewItem1;
        private readonly TreeViewItem _treeListViewItem2;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="treeListViewItem1"></param>
        /// <param name="treeListViewItem2"></param>
        public NodeSynchronizer(TreeViewItem treeListViewItem1, TreeViewItem treeListViewItem2)
        {
            _treeListViewItem1 = treeListViewItem1;
            _treeListViewItem2 = treeListViewItem2;
        }

        /// <summary>
        /// Привести состояние 2-го узла к состоянию 1-го
        /// </summary>
        public void OnCollapsedItem1(object sender, RoutedEventArgs e)
        {
            if (StartSync())
                _treeListViewItem2.IsExpanded = _treeListViewItem1.IsExpanded;
        }

        /// <summary>
        /// Same as OnCollapsedItem1, with the direction reversed.
        /// </summary>
        public void OnCollapsedItem2(object sender, RoutedEventArgs e)
        {
            if (StartSync())
                _treeListViewItem1.IsExpanded = _treeListViewItem2.IsExpanded;
        }

        /// <summary>
        /// Expand and collapse handlers share one body, because both just copy the current
        /// IsExpanded value.
        /// </summary>
        public void OnExpandedItem1(object sender, RoutedEventArgs e)
        {
            if (StartSync())
                _treeListViewItem2.IsExpanded = _treeListViewItem1.IsExpanded;
        }

        public void OnExpandedItem2(object sender, RoutedEventArgs e)
        {
            if (StartSync())
                _treeListViewItem1.IsExpanded = _treeListViewItem2.IsExpanded;
        }

        /// <summary>
        /// Returns false when either item is null, so the handlers do nothing instead of throwing.
        /// Both fields are readonly, so the result is fixed from construction.
        /// </summary>
        private bool StartSync()
        {
            if (_treeListViewItem1 == null || _treeListViewItem2 == null)
                return false;
            return true;
        }
    }
}
