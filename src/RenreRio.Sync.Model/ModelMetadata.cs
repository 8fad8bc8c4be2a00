/*
 * Declares the metadata for equipment instances and equipment types: the key ids each entity
 * expects and a default value for each of them. Each constructor runs SetKeys and then
 * SetDefaultValues; SetKeys stores every key id both in a public property and in _keys, and
 * SetDefaultValues registers defaults under each value's Name. The entity constructors create
 * these objects and call ValidateKeys with their stored values.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    /// <summary>
    /// Метадані для екземплярів обладнання
    /// </summary>
    public sealed class MetadataEquipmentInstance : MetadataBase
    {
        /// <summary>
        /// These properties hold key id strings, not the ids themselves;
        /// EquipmentInstance.LpRoomId, for example, is a long read from the entry whose key
        /// MetadataEquipmentInstance.LpRoomId names.
        /// </summary>
        public string LpEquipmentTypeId { get; private set; }
        public string LpRoomId { get; private set; }
        public string LpEquipmentInstanceOutsideRoomBuildingId { get; set; }

        /// <summary>
        /// Keys are registered before defaults; both methods add to collections inherited from
        /// MetadataBase.
        /// </summary>
        public MetadataEquipmentInstance()
        {
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            // Each parenthesized assignment stores the key id in its property and yields the same
            // string as the list element, so the properties and _keys stay in step, with three
            // keys here.
            _keys.AddRange(new List<string>
            {
                (LpEquipmentTypeId = _knownIds.EquipmentInstanceEquipmentType),
                (LpRoomId = _knownIds.EquipmentInstanceRoom),
                (LpEquipmentInstanceOutsideRoomBuildingId = _knownIds.EquipmentInstanceOutsideRoomBuilding)
            });

        }

        protected override void SetDefaultValues()
        {
            new List<IValue>
            {
                // Every default pairs a label, a zero starting value, the key id it belongs to and
                // a value type; the three entries match the three keys registered by SetKeys.
                Value.CreateDefault("Equipment type id", 0L, _knownIds.EquipmentInstanceEquipmentType, ValueType.String),
                Value.CreateDefault("Equipment instance room id", 0L, _knownIds.EquipmentInstanceRoom, ValueType.String),
                Value.CreateDefault("Equipment instance outside of rooms building id", 0L, _knownIds.EquipmentInstanceOutsideRoomBuilding, ValueType.String)
            }.ForEach(x => _defaultValues.Add(x.Name, x));

        }
    }

    /// <summary>
    /// Метадані для типів обладнання
    /// </summary>
    public sealed class MetadataEquipmentType : MetadataBase
    {
        /// <summary>
        /// Same pattern as the instance metadata: thirteen key id properties, each assigned in
        /// SetKeys.
        /// </summary>
        public string LpBuildingId { get; private set; }
        public string LpSpecializationId { get; private set; }
        public string LpManufacturerId { get; private set; }
        public string EquipmentName { get; set; }
        public string Mark { get; private set; }
        public string EquipmentTypeName { get; private set; }
        public string FamilyType { get; private set; }
        public string Power { get; private set; }
        public string Voltage { get; private set; }
        public string ManufacturerName { get; private set; }
        public string Comment { get; private set; }
        public string Description { get; private set; }
        public string ClassificationCode { get; private set; }

        public MetadataEquipmentType()
        {
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            // Order: ten descriptive field keys, then the building, specialization and
            // manufacturer id keys, all thirteen also held in the matching properties.
            _keys.AddRange(new List<string>
            {
                (EquipmentName = _knownIds.EquipmentName),
                (EquipmentTypeName = _knownIds.EquipmentTypeName),
                (Mark = _knownIds.EquipmentTypeMark),
                (FamilyType = _knownIds.EquipmentFamilyType),
                (Power = _knownIds.EquipmentPower),
                (Voltage = _knownIds.EquipmentVoltage),
                (ManufacturerName = _knownIds.EquipmentManufacturerName),
                (Comment = _knownIds.EquipmentTypeComment),
                (Description = _knownIds.EquipmentDescription),
                (ClassificationCode = _knownIds.EquipmentCodeByClassification),
                (LpBuildingId = _knownIds.Building),
                (LpSpecializationId = _knownIds.EquipmentTypeSpecializationFromDictionary),
                (LpManufacturerId = _knownIds.EquipmentManufacturerFromDictionary),
            });
        }

        protected override void SetDefaultValues()
        {
            new List<IValue>
            {
                // String fields default to an empty string, Power and Voltage to 0D and the three
                // ids to 0L; one default per key, thirteen in all.
                Value.CreateDefault("EquipmentName", string.Empty, _knownIds.EquipmentName, ValueType.String),
                Value.CreateDefault("EquipmentTypeName", string.Empty, _knownIds.EquipmentTypeName, ValueType.String),
                Value.CreateDefault("Mark", string.Empty, _knownIds.EquipmentTypeMark, ValueType.String),
                Value.CreateDefault("FamilyType", string.Empty, _knownIds.EquipmentFamilyType, ValueType.String),
                Value.CreateDefault("Power", 0D, _knownIds.EquipmentPower, ValueType.String),
                Value.CreateDefault("Voltage", 0D, _knownIds.EquipmentVoltage, ValueType.String),
                Value.CreateDefault("Manufacturer", string.Empty, _knownIds.EquipmentManufacturerName, ValueType.String),
                Value.CreateDefault("Comment", string.Empty, _knownIds.EquipmentTypeComment, ValueType.String),
                Value.CreateDefault("Description", string.Empty, _knownIds.EquipmentDescription, ValueType.String),
                Value.CreateDefault("ClassificationCode", string.Empty, _knownIds.EquipmentCodeByClassification, ValueType.String),

                Value.CreateDefault("Building id", 0L, _knownIds.Building, ValueType.String),
                Value.CreateDefault("Specialization id", 0L, _knownIds.EquipmentTypeSpecializationFromDictionary, ValueType.String),
                Value.CreateDefault("Manufacturer id", 0L, _knownIds.EquipmentManufacturerFromDictionary, ValueType.String),
                
            }.ForEach(x => _defaultValues.Add(x.Name, x));

        }
    }
}
