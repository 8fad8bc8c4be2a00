/*
 * Builds the room-only version of the load queue. It starts with an index step that takes the
 * client adapter in both slots. Next come the factory-made operations for levels, room groups and
 * rooms. It ends with an index step that pairs the client and remote building adapters. Each Build
 * call creates a new list and new index operations.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    internal class LoadLpRoomsOperationQueueBuilder : ILoadLpRoomObjectsQueueBuilder
    {
        private readonly ISyncOperationFactory _operationFactory;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;

        public LoadLpRoomsOperationQueueBuilder(IClientBuildingAdapter clientBuildingAdapter,
            IRenreRioBuildingAdapter renreRioBuildingAdapter,
            ISyncOperationFactory operationFactory)
        {
            _operationFactory = operationFactory;
            _clientBuildingAdapter = clientBuildingAdapter;
            _renreRioBuildingAdapter = renreRioBuildingAdapter;
        }

        public List<ISyncOperation> Build()
        {
            return new List<ISyncOperation>
            {
                new LpCreateBuildingElementsIndex(_clientBuildingAdapter, _clientBuildingAdapter), //создать БОВК-СОДиАГ для зданий
                _operationFactory.GetOperation<LoadLpBuildingLevelsOperation>(),         //уровни здания
                _operationFactory.GetOperation<LoadLpRoomGroupsOperation>(),                 //группы пмещений
                _operationFactory.GetOperation<LoadLpBuildingRoomsOperation>(), //помещения
                new LpCreateBuildingElementsIndex(_clientBuildingAdapter, _renreRioBuildingAdapter), //создать БОВК
            };
        }
    }
}
