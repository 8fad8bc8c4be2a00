/*
 * Asks the BIM adapter to unbind the object whose id is given at construction. The links command
 * queues it when a task loses its BIM relations or moves to another BIM object.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class UnbindLpObjectFromBimOperation : BaseSyncOperation
    {
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly long _cyraliaObjectId;

        public UnbindLpObjectFromBimOperation(IRenreRioBimAdapter renreRioBimAdapter, long cyraliaObjectId)
        {
            _renreRioBimAdapter = renreRioBimAdapter;
            _cyraliaObjectId = cyraliaObjectId;

            DisplayName = $"Unbind {_application.Brand.Name} object from Bim";
        }

        protected override void Start()
        {
            _renreRioBimAdapter.UnbindLpObjectsFromBim(_cyraliaObjectId);
        }
    }
}
