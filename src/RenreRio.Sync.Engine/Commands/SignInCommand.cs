/*
 * Sync command that signs in through the workplace adapter. It is available only while the adapter
 * reports not signed in, so for any one adapter state exactly one of sign-in and sign-out is
 * available.
 */
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class SignInCommand : BaseSyncOperation
    {
        #region Поля и свойства

        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;

        public override bool IsAvailable => !_workplaceAdapter.IsSignedIn;

        #endregion

        public SignInCommand(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            Name = nameof(SignInCommand);
            DisplayName = "Signin command";
        }

        protected override void Start()
        {
            _workplaceAdapter.SignIn();
        }
    }
}
