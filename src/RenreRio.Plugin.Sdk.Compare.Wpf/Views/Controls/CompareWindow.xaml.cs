/*
 * Window whose data context is the comparison view model; closing it without a true dialog result
 * reports false.
 */
using System.Windows;
using System.ComponentModel;
using RenreRio.Plugin.Sdk.Abstract.Comparison;

namespace RenreRio.Plugin.Sdk.Compare.Wpf.Views
{
    /// <summary>
    /// Логика взаимодействия для CompareWindow.xaml
    /// </summary>
    public partial class CompareWindow : Window
    {
        public CompareWindow(ICompareViewModel compareViewModel)
        {
            InitializeComponent();

            DataContext = compareViewModel;

        }
        /// <summary>
        /// A close with no dialog result set, such as from the title bar, leaves DialogResult null;
        /// this handler turns that into an explicit false.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (this.DialogResult == false || this.DialogResult == null)
                this.DialogResult = false;
        }
    }
}
