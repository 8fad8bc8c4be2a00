/*
 * Builds the operation queue for creating equipment objects by asking the load-equipment queue
 * builder for its operations and copying them into a new list.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    internal class CreateLpEquipmentObjectsOperationQueueBuilder : ICreateLpEquipmentObjectsOperationQueueBuilder
    {
        private readonly ILoadLpEquipmentObjectsQueueBuilder _loadEquipmentObjectsOperationsQueueBuilder;

        public CreateLpEquipmentObjectsOperationQueueBuilder(ILoadLpEquipmentObjectsQueueBuilder loadEquipmentObjectsOperationsQueueBuilder)
        {
            _loadEquipmentObjectsOperationsQueueBuilder = loadEquipmentObjectsOperationsQueueBuilder;
        }

        public List<ISyncOperation> Build()
        {
            // A fresh list is returned on each call, so a caller that adds to it leaves the inner
            // builder's result unchanged.
            var operations = new List<ISyncOperation>();

            operations.AddRange(_loadEquipmentObjectsOperationsQueueBuilder.Build());
            return operations;
        }
    }
}
