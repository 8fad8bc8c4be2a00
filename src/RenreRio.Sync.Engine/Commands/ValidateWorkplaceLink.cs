/*
 * A sync operation with a parameterless constructor whose Start override has an empty body, so
 * executing it does nothing of its own.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    class ValidateWorkplaceLink : BaseSyncOperation
    {
        public ValidateWorkplaceLink()
        {

        }

        protected override void Start()
        {
        }
    }
}
