/*
 * Makes every nested item container a TreeListViewItem too, so the same container type is used at
 * each tree level.
 */
using System.Windows;
using System.Windows.Controls;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    public class TreeListViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewItem;
        }
    }
}
