/*
 * A sync operation that is available only while the client project adapter reports
 * ClientProjectState.ReadyToSync. It keeps both the client and the RenreRio project adapters, but
 * its Start override has an empty body, so running it adds no operations or messages of its own.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Plugin.Sdk.Compare;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CompareProjectsCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioProjectAdapter _renreRioProjectAdapter;

        #region InterfaceProperties
        /// <summary>
        /// The check reads the adapter's current state on every access, so availability can change
        /// between reads.
        /// </summary>
        public override bool IsAvailable => _clientProjectAdapter.ClientProjectState.Equals(ClientProjectState.ReadyToSync);

        #endregion

        public CompareProjectsCommand(IClientProjectAdapter clientProjectAdapter, IRenreRioProjectAdapter renreRioProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioProjectAdapter = renreRioProjectAdapter;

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
