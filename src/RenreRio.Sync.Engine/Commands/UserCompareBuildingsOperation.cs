/*
 * Both operations open the compare dialog after first setting the CanSyncBuildings flag on the
 * shared view model. They differ only in that flag: UserCompareBuildingsOperation sets it to false
 * and UserSyncCompareBuildingsOperation sets it to true.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Comparison;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class UserCompareBuildingsOperation : BaseSyncOperation
    {
        private readonly ICompareDialog _compareDialog;
        private readonly ICompareViewModel _compareViewModel;

        public UserCompareBuildingsOperation(ICompareDialog compareDialog, ICompareViewModel compareViewModel)
        {
            _compareDialog = compareDialog;
            _compareViewModel = compareViewModel;
        }

        protected override void Start()
        {
            // The flag is set before the dialog is shown, so the view model already holds it when
            // the dialog opens. It stays on the shared view model after this run.
            _compareViewModel.CanSyncBuildings = false;
            _compareDialog.ShowCompareDialog();
        }
    }

    public class UserSyncCompareBuildingsOperation : BaseSyncOperation
    {
        private readonly ICompareDialog _compareDialog;
        private readonly ICompareViewModel _compareViewModel;

        public UserSyncCompareBuildingsOperation(ICompareDialog compareDialog, ICompareViewModel compareViewModel)
        {
            _compareDialog = compareDialog;
            _compareViewModel = compareViewModel;
        }

        protected override void Start()
        {
            // Same order as above, but here the flag allows syncing of buildings.
            _compareViewModel.CanSyncBuildings = true;
            _compareDialog.ShowCompareDialog();
        }
    }
}
