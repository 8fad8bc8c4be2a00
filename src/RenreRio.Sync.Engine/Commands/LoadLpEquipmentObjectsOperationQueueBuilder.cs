/*
 * Builds the ordered queue that loads building objects, equipment reference data and equipment
 * instances. The factory supplies every load step. The two index steps at the ends are constructed
 * directly from the adapters. Each call to Build returns a new list with new index operations.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    /// <summary>
    /// Holds only its injected dependencies, so successive Build calls do not share any list.
    /// </summary>
    internal class LoadLpEquipmentObjectsOperationQueueBuilder : ILoadLpEquipmentObjectsQueueBuilder
    {
        private readonly ISyncOperationFactory _operationFactory;
        private readonly IRenreRioBuildingAdapter _renreRioBuildingAdapter;
        private readonly IClientBuildingAdapter _clientBuildingAdapter;

        public LoadLpEquipmentObjectsOperationQueueBuilder(IClientBuildingAdapter clientBuildingAdapter,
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
                _operationFactory.GetOperation<LoadLpBuildingRoomsOperation>(),              //помещения                
                _operationFactory.GetOperation<LoadLpEquipmentManufacturersOperation>(),     //производители оборудования
                _operationFactory.GetOperation<LoadLpEquipmentSpecializationsOperation>(),   //специализации оборудования
                _operationFactory.GetOperation<SetSpecializationRecordIdsOperation>(),      //привязать id к специализациям оборудования
                _operationFactory.GetOperation<SetManufacturerRecordIdsOperation>(),        //привязать id к производителям оборудования      
                _operationFactory.GetOperation<LoadLpEquipmentTypesOperation>(),             //типы оборудования
                _operationFactory.GetOperation<LoadLpEquipmentInstancesInRoomsOperation>(),  //экземпляры оборудования в помещениях          
                _operationFactory.GetOperation<LoadLpEquipmentInstancesOutsideOperation>(),  //экземпляры оборудования вне помещений   
                new LpCreateBuildingElementsIndex(_clientBuildingAdapter, _renreRioBuildingAdapter) //создать БОВК
            };
        }
    }
}
