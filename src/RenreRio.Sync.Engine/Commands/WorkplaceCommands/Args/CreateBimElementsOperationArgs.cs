/*
 * Carries one batch of BIM elements and a flag marking the final batch, passed from
 * CreateBimElementNodesQueueOperation to CreateBimElementsOperation.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model.BimIntegration;

namespace RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args
{
    public class CreateBimElementsOperationArgs : IOperationArgs
    {
        public bool IsLastPage { get; }
        public List<IBimElement> BimElements { get; }

        public CreateBimElementsOperationArgs(List<IBimElement> bimElements, bool isLastPage)
        {
            BimElements = bimElements;
            IsLastPage = isLastPage;
        }
    }
}
