/*
 * Represents a room built from a list of values, with typed properties over its value dictionary,
 * the equipment placed in it and its view points. The constructor fills the values, sets the
 * category and type names from the shared field metadata, and then checks the keys against the
 * room metadata. The two Lp identifiers are the only writable values; the other properties only
 * read.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;
using System.Runtime.Serialization;

namespace RenreRio.Sync.Model
{
    [DataContract]
    public class Room : BuildingElement, IViewPoints
    {
        private readonly MetadataRoom _metaData;
        public RoomGroup RoomGroup { get; set; }
        public List<EquipmentInstance> Equipment { get; set; }

        public long LpGroupFunctionId
        {
            get => _values[_metaData.LpGroupFunctionId].ValueAsLong().Value;
            set => _values[_metaData.LpGroupFunctionId].Set(value);
        }
        public long LpBuildingLevelId
        {
            get => _values[_metaData.LpBuildingLevelId].ValueAsLong().Value;
            set => _values[_metaData.LpBuildingLevelId].Set(value);
        }
        public string Number => _values[_metaData.Number].ValueAsString();
        public string RoomName => _values[_metaData.RoomName].ValueAsString();
        public string Function => _values[_metaData.Function].ValueAsString();
        /// <summary>
        /// Area and CeilingHeight call .Value on the nullable double, so a value that reads as null
        /// throws InvalidOperationException.
        /// </summary>
        public double Area => _values[_metaData.Area].ValueAsDouble().Value;
        public string TemperatureRegime => _values[_metaData.TemperatureRegime].ValueAsString();
        public string FloorFinishing => _values[_metaData.FloorFinishing].ValueAsString();
        public string CeilingFinishing => _values[_metaData.CeilingFinishing].ValueAsString();
        public double CeilingHeight => _values[_metaData.CeilingHeight].ValueAsDouble().Value;

        public List<ViewPoint> ViewPoints { get; }

        public Room(List<IValue> values)
        {
            _metaData = new MetadataRoom();
            SetValues(values);
            CyraliaCategoryName = _lpMetadata.BuildingFields.BuildingCategoryName;
            CyraliaTypeName = _lpMetadata.RoomFields.RoomTypeName;
            // Validation runs after SetValues because it checks the filled _values.
            _metaData.ValidateKeys(_values);

            // Equipment and view points start as empty lists, filled later by callers.
            Equipment = new List<EquipmentInstance>();

            ViewPoints = new List<ViewPoint>();
        }

        /// <summary>
        /// Returns the same room, so several view points can be added in one chained expression.
        /// </summary>
        public Room AddViewPoint(ViewPoint viewPoint)
        {
            ViewPoints.Add(viewPoint);
            return this;
        }
    }
}
