/*
 * Shows the comparison window as a modal dialog on the dispatcher of the main view model. It
 * refreshes the visible items on the comparison view model before the window binds to them. Any
 * result other than a confirmed close becomes an OperationCanceledException, so callers continue
 * only after the user accepts.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.UI;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// Диалог сравнения объектов
    /// </summary>
    public class CompareDialog : ICompareDialog
    {
        private readonly ICompareViewModel _compareViewModel;
        private readonly IViewModel _mainViewModel;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="compareViewModel"></param>
        /// <param name="mainViewModel"></param>
        public CompareDialog(ICompareViewModel compareViewModel, IViewModel mainViewModel)
        {
            _compareViewModel = compareViewModel;
            _mainViewModel = mainViewModel;
        }

        public void ShowCompareDialog()
        {
            // Runs before the window is created, so the window binds to items that are already
            // refreshed.
            _compareViewModel.UpdateVisibleItems();

            // Invoke runs synchronously on the UI thread, so ShowCompareDialog blocks until the
            // dialog closes and the exception reaches the caller.
            _mainViewModel.Dispatcher.Invoke(() =>
            {
                var result = new CompareWindow(_compareViewModel).ShowDialog();
                // ShowDialog returns bool?, and both false and null are treated as cancellation.
                if (result == false || result == null)
                    throw new OperationCanceledException();
            });
        }
    }


}
