/*
 * Sends one batch of BIM elements to the platform adapter as element nodes under its current BIM
 * model, along with the flag saying whether this is the final batch.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.BimIntegration;
using System.Linq;

namespace RenreRio.Sync.Engine.Commands.BimIntegration.Operations
{
    public class CreateBimElementsOperation : BaseSyncOperation
    {
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly List<IBimElement> _bimElements;
        private readonly bool _isLastPage;

        public CreateBimElementsOperation(IRenreRioBimAdapter renreRioBimAdapter, 
            CreateBimElementsOperationArgs args)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _bimElements = args.BimElements;
            _isLastPage = args.IsLastPage;
            DisplayName = "Create BIM elements";
        }

        protected override void Start()
        {
            // An empty batch makes no adapter call, so its last-page flag is not sent either.
            if (!_bimElements.Any())
                return;

            // CurrentBimModel is read when the operation runs, not when it is constructed.
            _renreRioBimAdapter.CreateBimElementNodes(_renreRioBimAdapter.CurrentBimModel, _bimElements, _isLastPage);
        }
    }
}
