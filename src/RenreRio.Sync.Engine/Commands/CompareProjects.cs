/*
 * Declares a sync operation whose constructor and Start override are both empty, so running it
 * does no work of its own.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class CompareProjects : BaseSyncOperation
    {
        public CompareProjects()
        {
        }

        protected override void Start()
        {
        }
    }
}
