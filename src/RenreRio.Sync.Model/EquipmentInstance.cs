/*
 * Wraps a list of values describing one piece of installed equipment, with typed id properties
 * that read and write entries looked up by known key ids. Each constructor stores the values,
 * checks them against a fresh MetadataEquipmentInstance, then starts an empty view-point list that
 * AddViewPoint fills.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
    /// <summary>
    /// Of the members in this class only LpRoomId is marked DataMember, so DataContract
    /// serialization writes none of the other properties declared here.
    /// </summary>
    [DataContract]
    public class EquipmentInstance : BuildingElement, IViewPoints
    {
        #region Поля объекта IDS, которые зависят от типа объекта

        /// <summary>
        /// Тип оборудования
        /// </summary>
        public EquipmentType EquipmentType { get; set; }

        /// <summary>
        /// Room
        /// </summary>
        public Room Room { get; set; }

        #endregion

        /// <summary>
        /// The getter and setter both go through the entry under the equipment-type key, so this id
        /// lives in the value store, separate from the EquipmentType object reference.
        /// </summary>
        public long LpEquipmentTypeId
        {
            get => _values[_knownIds.EquipmentInstanceEquipmentType].ValueAsLong().Value;
            set => _values[_knownIds.EquipmentInstanceEquipmentType].Set(value);
        }

        private readonly List<ViewPoint> _viewPoints;

        /// <summary>
        /// Returns the live list, so items added here or through AddViewPoint land in the same
        /// collection.
        /// </summary>
        public List<ViewPoint> ViewPoints => _viewPoints;

        [DataMember]
        public long LpRoomId
        {
            get => _values[_knownIds.EquipmentInstanceRoom].ValueAsLong().Value;
            set => _values[_knownIds.EquipmentInstanceRoom].Set(value);
        }

        public long LpEquipmentInstanceOutsideRoomBuildingId
        {
            get => _values[_knownIds.EquipmentInstanceOutsideRoomBuilding].ValueAsLong().Value;
            set => _values[_knownIds.EquipmentInstanceOutsideRoomBuilding].Set(value);
        }


        public EquipmentInstance(List<IValue> values, EquipmentType equipmentType) 
        {
            EquipmentType = equipmentType;

            var metaData = new MetadataEquipmentInstance();

            CyraliaCategoryName = _lpMetadata.BuildingFields.BuildingCategoryName;
            CyraliaTypeName = _lpMetadata.EquipmentFields.EquipmentInstanceTypeName;
            SetValues(values);
            metaData.ValidateKeys(_values);

            _viewPoints = new List<ViewPoint>();
        }

        public EquipmentInstance(List<IValue> values)
        {
            var metaData = new MetadataEquipmentInstance();

            CyraliaCategoryName = _lpMetadata.BuildingFields.BuildingCategoryName;
            CyraliaTypeName = _lpMetadata.EquipmentFields.EquipmentInstanceTypeName;
            SetValues(values);
            metaData.ValidateKeys(_values);

            _viewPoints = new List<ViewPoint>();
        }

        public EquipmentInstance AddViewPoint(ViewPoint viewPoint)
        {
            _viewPoints.Add(viewPoint);
            return this;
        }
    }
}
