using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Tables;

namespace RenreRio.Plugin.Sdk.Wpf.Common.Tables
{
    /// <summary>
    /// Ссылки, которые встречаются в таблице несколько раз, и выбранные ячейки
    /// </summary>
    public class DuplicatedLinksViewModel : IDuplicatedLinksViewModel
    {
        /// <summary>
        /// Both properties start non-null, so the window can bind to them and read them before any
        /// data is set.
        /// </summary>
        public ObservableCollection<IDuplicatedLink> DuplicatedLinks { get; set; } = new ObservableCollection<IDuplicatedLink>();

        public IEnumerable<ICell> SelectedCells { get; set; } = Enumerable.Empty<ICell>();
    }
}
