/*
 * Contract whose Build returns a list of sync operations for creating LP equipment objects.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public interface ICreateLpEquipmentObjectsOperationQueueBuilder
    {
        List<ISyncOperation> Build();
    }
}
