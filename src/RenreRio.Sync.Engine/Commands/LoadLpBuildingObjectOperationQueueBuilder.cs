using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Always returns exactly one LoadBuildingOperation; passing the current building's id makes a
    /// reload fetch that same building.
    /// </summary>
    internal class LoadLpBuildingObjectOperationQueueBuilder : ILoadBuildingObjectOperationQueueBuilder
    {
        private readonly ISyncOperationFactory _operationFactory;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;

        public LoadLpBuildingObjectOperationQueueBuilder(IRenreRioBuildingAdapter renreRioBuildingAdapter, 
            ISyncOperationFactory operationFactory)
        {
            _operationFactory = operationFactory;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
        }
        
        public List<ISyncOperation> Build()
        {
            var result = new List<ISyncOperation>();
            // если объект здания еще не загружен, тогда добавить операцию по его загрузке; если же здание уже загружено, тогда добавить операцию загрузки с идентификатором текущего здания
            if (_renreRioBuildingAdapter.CurrentBuilding == null)
                result.Add(_operationFactory.GetOperation<LoadBuildingOperation>());
            else
                result.Add(_operationFactory.GetOperation<LoadBuildingOperation>().SetBuildingId(_renreRioBuildingAdapter.CurrentBuilding.CyraliaObjectId));
            // Returned as a list so callers can AddRange it into their queue like the other queue
            // builders.
            return result;
        }
    }
}
