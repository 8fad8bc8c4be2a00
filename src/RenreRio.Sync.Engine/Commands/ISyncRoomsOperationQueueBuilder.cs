/*
 * Contract whose Build returns a list of sync operations for syncing rooms.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public interface ISyncRoomsOperationQueueBuilder
    {
        List<ISyncOperation> Build();
    }
}
