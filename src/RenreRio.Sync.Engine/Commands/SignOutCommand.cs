/*
 * Sync command that signs out through the workplace adapter. It is available only while the
 * adapter reports signed in, which is the exact complement of the sign-in command's condition.
 */
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class SignOutCommand : BaseSyncOperation
    {
        #region Поля и свойства

        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn;

        #endregion

        public SignOutCommand(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            Name = nameof(SignOutCommand);
            DisplayName = "Signout command";
        }

        protected override void Start()
        {
            _workplaceAdapter.SignOut();
        }
    }
}
