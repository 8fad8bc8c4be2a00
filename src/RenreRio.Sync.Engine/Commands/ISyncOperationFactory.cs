/*
 * Contract for getting a sync operation of a requested type, optionally given arguments.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public interface ISyncOperationFactory
    {
        T GetOperation<T>(IOperationArgs args = null) where T : BaseSyncOperation;
    }
}
