/*
 * Verifies that the bindings between one object and BIM elements took effect. Start reads the
 * element ids currently bound for the BIM id, object id and id type from the args, then asks the
 * BIM adapter to compare them with the expected ids. A false result marks the operation Failed.
 * The detail message records how many of the expected elements are bound.
 */
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CheckUpdateBimBindingsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly UpdateBimBindingsOperationArgs _args;

        public CheckUpdateBimBindingsOperation(IRenreRioBimAdapter renreRioBimAdapter,
            IClientProjectAdapter clientProjectAdapter,
            UpdateBimBindingsOperationArgs args)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _args = args;
            // Repeat-on-error is enabled with a limit of 50 attempts; the links command queues
            // this check directly after an UpdateBimBindingsOperation with equal args.
            TryToRepeatOnError = true;  
            MaxAttemptsToRepeat = 50;
            DisplayName = "Check bindings to BIM elements";
        }

        protected override void Start()
        {
            var linkedBimElementsIds = _renreRioBimAdapter.GetBindedElementIds(_args.BimId, _args.CyraliaObjectId, _args.BimElementIdType);
            var update = _renreRioBimAdapter.CheckUpdateBindings(_args.BimId, _args.CyraliaObjectId, _args.BimElementIds.ToList(), linkedBimElementsIds);
            // A false comparison sets the Failed state instead of throwing, so the detail message
            // below is still written.
            if (!update) State = SyncOperationState.Failed;
            // For example, 3 bound ids against 5 expected ids gives "3 of 5 is bound".
            _detailMessage = $"{linkedBimElementsIds.Count} of {_args.BimElementIds.Count()} is bound";
        }
    }
}
