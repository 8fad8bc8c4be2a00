/*
 * Shows the view model's duplicated links in a modal window. Selecting a link writes that link's
 * cells back to the view model's SelectedCells, so the caller can read which cells belong to the
 * chosen link.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Plugin.Sdk.Wpf.Common.Tables
{
    /// <summary>
    /// Окно со списком повторяющихся ссылок; выбор ссылки выбирает её ячейки
    /// </summary>
    public class DuplicatedLinksWindow : IDuplicatedLinksControl
    {
        private readonly IDuplicatedLinksViewModel _viewModel;

        public DuplicatedLinksWindow(IDuplicatedLinksViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public void ShowDuplicatedLinks()
        {
            var list = new ListBox { ItemsSource = _viewModel.DuplicatedLinks, DisplayMemberPath = nameof(IDuplicatedLink.Description) };
            // When the selection is cleared, or the item is not an IDuplicatedLink, SelectedCells
            // becomes an empty sequence rather than null.
            list.SelectionChanged += (sender, e) => _viewModel.SelectedCells = (list.SelectedItem as IDuplicatedLink)?.RelatedCells ?? Enumerable.Empty<ICell>();
            // ShowDialog blocks until the user closes the window.
            new Window { Title = "Duplicated links", Content = list, Width = 500, Height = 350 }.ShowDialog();
        }
    }
}
