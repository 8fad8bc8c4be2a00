/*
 * Queues the creation of BIM element nodes in batches, but only when the platform model's root
 * node uses the local engine. For any other engine it adds an info message and queues nothing. It
 * first runs BuildClientBimOperation inline so the client adapter holds a fresh model. It then
 * sorts that model's elements and adds one CreateBimElementsOperation per batch to SyncOperations,
 * flagging only the final batch as the last page.
 */
using System;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.BimIntegration;

namespace RenreRio.Sync.Engine.Commands.BimIntegration.Operations
{
    public class CreateBimElementNodesQueueOperation : BaseSyncOperation
    {
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly IClientBimAdapter _clientBimAdapter;
        private readonly ISyncOperationFactory _operationFactory;
        /// <summary>
        /// Maximum number of elements handed to a single create operation.
        /// </summary>
        private const int BatchSize = 10000;

        public CreateBimElementNodesQueueOperation(IRenreRioBimAdapter renreRioBimAdapter,
            IClientBimAdapter clientBimAdapter,
            ISyncOperationFactory operationFactory)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _clientBimAdapter = clientBimAdapter;
            _operationFactory = operationFactory;
            DisplayName = "Create BIM element queue";
        }

        protected override void Start()
        {
            // The platform model and its root node must already be loaded, for example by
            // LpBimBuilder.LoadRootBimNode.
            if (_renreRioBimAdapter.CurrentBimModel?.RootBimNode == null)
                throw new NullReferenceException($"{_application.Brand.Name} BIM model is not loaded");

            if (_renreRioBimAdapter.CurrentBimModel.RootBimNode.BimEngine != BimEngine.RenreRioLocal)
            {
                Messages.Add(new SyncMessage("Load BIM elements will process inside BimIntegration service", "",
                SyncMessageLevel.Info));
                return;
            }

            // Executed immediately rather than queued, because the client elements are read on the
            // next lines.
            var buildClientBimOperation = _operationFactory.GetOperation<BuildClientBimOperation>();
            buildClientBimOperation.Execute();

            // Sorting by ObjectId gives each batch a contiguous, repeatable range of elements.
            var bimElements =
                _clientBimAdapter.CurrentBimModel.RootBimNode.BimElements.OrderBy(x => x.ObjectId).ToList();

            // For example, 25,000 elements give ceiling(2.5) = 3 batches of 10,000, 10,000 and
            // 5,000. With no elements there are 0 iterations and nothing is queued.
            var iterations = (int)Math.Ceiling(bimElements.Count / (double)BatchSize);

            for (int i = 0; i < iterations; i++)
            {
                // Each batch is copied into its own list. The i + 1 == iterations check is true
                // only for the final batch.
                SyncOperations.Add(_operationFactory.GetOperation<CreateBimElementsOperation>(
                        new CreateBimElementsOperationArgs(bimElements
                                .Skip(i * BatchSize)
                                .Take(BatchSize)
                                .ToList(),
                            i + 1 == iterations))
                    );
            }
        }
    }
}
