using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Plugin.Sdk.Compare;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CompareProjectsCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRiojectAdapter _renreRiojectAdapter;

        #region InterfaceProperties
        public override bool IsAvailable => _clientProjectAdapter.ClientProjectState.Equals(ClientProjectState.ReadyToSync);

        #endregion

        public CompareProjectsCommand(IClientProjectAdapter clientProjectAdapter, IRenreRiojectAdapter renreRiojectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRiojectAdapter = renreRiojectAdapter;

            Name = "CompareProjectsCommand";
            DisplayName = "Compare projects command";
        }

        #region BaseOverrides
        protected override void Start()
        {

        }

        #endregion
    }
}
