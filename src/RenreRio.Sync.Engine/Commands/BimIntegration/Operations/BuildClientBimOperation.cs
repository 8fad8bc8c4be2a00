/*
 * Runs the client BIM builder through its whole chain and then makes the resulting model the
 * client adapter's current BIM model. The operation is marked to be retried on error.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands.BimIntegration.Operations
{
    public class BuildClientBimOperation : BaseSyncOperation
    {
        private readonly IClientBimBuilder _bimBuilder;
        private readonly IClientBimAdapter _clientBimAdapter;

        public BuildClientBimOperation(IClientBimBuilder bimBuilder, IClientBimAdapter clientBimAdapter)
        {
            _bimBuilder = bimBuilder;
            _clientBimAdapter = clientBimAdapter;
            TryToRepeatOnError = true;
            DisplayName = "Build client BIM object";
        }

        protected override void Start()
        {
            // The four steps run in this fixed sequence on the same builder instance.
            _bimBuilder
                .Build()
                .LoadLinkedModels()
                .LoadRootBimNode()
                .LoadBimElements();

            // Assigned only after the chain finishes, so readers of CurrentBimModel get the model
            // with its linked models, root node and elements.
            _clientBimAdapter.CurrentBimModel = _bimBuilder.Bim;
        }
    }
}
