/*
 * Builds the operation queue for creating room objects by copying the operations from the
 * load-room queue builder into a new list on each call.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    internal class CreateLpRoomObjectsOperationQueueBuilder : ICreateLpRoomObjectsOperationQueueBuilder
    {
        private readonly ILoadLpRoomObjectsQueueBuilder _loadLpRoomObjectsQueueBuilder;

        public CreateLpRoomObjectsOperationQueueBuilder(ILoadLpRoomObjectsQueueBuilder loadLpRoomObjectsQueueBuilder)
        {
            _loadLpRoomObjectsQueueBuilder = loadLpRoomObjectsQueueBuilder;
        }

        public List<ISyncOperation> Build()
        {
            var operations = new List<ISyncOperation>();
            operations.AddRange(_loadLpRoomObjectsQueueBuilder.Build());
            return operations;
        }
    }
}
