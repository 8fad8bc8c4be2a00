/*
 * Resolves sync operations from the Autofac container. args is passed as a NamedParameter, so it
 * reaches a constructor parameter named "args"; when omitted it is null.
 */
using Autofac;
using RenreRio.Plugin.Sdk.Abstract.Commands;

namespace RenreRio.Sync.Engine.Commands
{
    public class SyncOperationFactory : ISyncOperationFactory
    {
        private readonly IComponentContext _componentContext;

        public SyncOperationFactory(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public T GetOperation<T>(IOperationArgs args = null) where T : BaseSyncOperation
        {
            return _componentContext.Resolve<T>(new NamedParameter("args", args));
        }
    }
}
