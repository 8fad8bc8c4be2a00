/*
 * Builds the side panel of the comparison window from a CompareViewModel. There is one check box
 * per type filter and per distinction filter, then Sync and Close buttons. The panel is rebuilt
 * whenever the DataContext changes. Ticking a box updates the filter through the binding and asks
 * the view model to recompute the visible nodes. The buttons close the hosting dialog with a true
 * or false result.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using RenreRio.Plugin.Sdk.Compare.Wpf.ViewModels;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// Фильтры сравнения и кнопки синхронизации
    /// </summary>
    public class ParametersControl : UserControl
    {
        private readonly StackPanel _panel = new StackPanel { Margin = new Thickness(8), MinWidth = 160 };

        public ParametersControl()
        {
            Content = _panel;
            DataContextChanged += (sender, e) => Fill(e.NewValue as CompareViewModel);
        }

        private void Fill(CompareViewModel viewModel)
        {
            // Clearing first means a new DataContext replaces the old check boxes instead of
            // adding to them. A null or non-CompareViewModel context leaves the panel empty.
            _panel.Children.Clear();
            if (viewModel == null) return;

            foreach (var filter in viewModel.TypeFilters.Cast<BaseFilter>().Concat(viewModel.DistinctionFilters))
            {
                var checkBox = new CheckBox { Content = filter.DisplayName, DataContext = filter, Margin = new Thickness(0, 2, 0, 2) };
                // IsChecked binds two-way by default, so clicking writes the new state into the
                // filter's IsSelection.
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(BaseFilter.IsSelection)));
                // Click is raised after the toggle has updated the binding, so UpdateVisibleItems
                // already sees the new filter state.
                checkBox.Click += (sender, e) => viewModel.UpdateVisibleItems();
                _panel.Children.Add(checkBox);
            }

            // The enabled state is read once, when the panel is filled, and does not follow later
            // changes to CanSyncBuildings.
            var syncButton = new Button { Content = "Sync", IsEnabled = viewModel.CanSyncBuildings, Margin = new Thickness(0, 8, 0, 0) };
            // Setting DialogResult closes the window. This relies on the window having been opened
            // with ShowDialog.
            syncButton.Click += (sender, e) => Window.GetWindow(this).DialogResult = true;
            var closeButton = new Button { Content = "Close", Margin = new Thickness(0, 4, 0, 0) };
            closeButton.Click += (sender, e) => Window.GetWindow(this).DialogResult = false;
            _panel.Children.Add(syncButton);
            _panel.Children.Add(closeButton);
        }
    }
}
