/*
 * TreeView that creates TreeListViewItem containers for its items. It copies its read-only
 * SelectedItem into the SelectedItemTreeListView dependency property, so the selection can be used
 * in a binding. TreeListName is an extra object-typed property with no logic in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    public class TreeListView : TreeView
    {
        /// <summary>
        /// The property is registered under the name "SelectedItemTreeListView", which matches the
        /// CLR wrapper below rather than the field name; its default is null.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItemTreeListView", typeof(object), typeof(TreeListView), new UIPropertyMetadata(null));

        public object SelectedItemTreeListView
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public static readonly DependencyProperty TreeListNameProperty =
            DependencyProperty.Register("TreeListName", typeof(object), typeof(TreeListView), new UIPropertyMetadata(null));

        public object TreeListName
        {
            get => GetValue(TreeListNameProperty);
            set => SetValue(TreeListNameProperty, value);
        }

        public TreeListView()
            : base()
        {
            // Subscribing here means every selection change updates SelectedItemTreeListView.
            SelectedItemChanged += new RoutedPropertyChangedEventHandler<object>(SetValueSelectedItemProperty);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        /// <summary>
        /// Items that are already TreeListViewItem serve as their own containers; all other items
        /// get a new container from GetContainerForItemOverride.
        /// </summary>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }

        private void SetValueSelectedItemProperty(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // When the selection becomes null, no value is set, so the property keeps the last
            // non-null selected item.
            if (SelectedItem != null)
            {
                SetValue(SelectedItemProperty, SelectedItem);
            }
        }
    }
}
