/*
 * View model that lists duplicated links in an observable collection for binding, plus the
 * currently selected cells.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IDuplicatedLinksViewModel
    {
        ObservableCollection<IDuplicatedLink> DuplicatedLinks { get; set; }

        IEnumerable<ICell> SelectedCells { get; set; }
    }
}
