/*
 * Sends the wanted BIM element ids for one object to the BIM adapter, together with the BIM id and
 * element id type from the args. All three are recorded in the detail message. Repeat-on-error is
 * enabled, and the links command queues a CheckUpdateBimBindingsOperation with equal args right
 * after each one.
 */
using System.Threading;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class UpdateBimBindingsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly UpdateBimBindingsOperationArgs _args;

        public UpdateBimBindingsOperation(IRenreRioBimAdapter renreRioBimAdapter, UpdateBimBindingsOperationArgs args)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _args = args;
            TryToRepeatOnError = true;
            DisplayName = "Update bindings to Bim element";
        }

        protected override void Start()
        {
            _renreRioBimAdapter.UpdateBindings(_args.BimId, _args.CyraliaObjectId, _args.BimElementIdType,
                _args.BimElementIds);
            // Example: object id 42, elements a and b, and type T give "Cyralia id: 42;BIM element
            // ids: a,b;BIM element id type: T".
            _detailMessage = $"Cyralia id: {_args.CyraliaObjectId};" +
                             "BIM element ids: " + string.Join(",", _args.BimElementIds) + ";" +
                             $"BIM element id type: {_args.BimElementIdType}";
            Thread.Sleep(2000);
        }
    }
}
