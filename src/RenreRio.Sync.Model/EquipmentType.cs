/*
 * Wraps the values of an equipment type, with typed accessors for its building, specialization and
 * manufacturer ids and for its classification code and manufacturer name, all read from entries
 * keyed by known ids. The string accessors return null when the stored entry is null, and the
 * manufacturer name is trimmed, so "  Pump  " comes back as "Pump". The constructor sets category
 * and type names, stores the values, then checks them against a MetadataEquipmentType.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
    /// <summary>
    /// No property here carries DataMember, so DataContract serialization writes none of them.
    /// </summary>
    [DataContract]
    public class EquipmentType: BuildingElement
    {
        /// <summary>
        /// Идентификатор объекта строительства
        /// </summary>
        public long LpBuildingId
        {
            get => _values[_knownIds.Building].ValueAsLong().Value;
            set => _values[_knownIds.Building].Set(value);
        }

        /// <summary>
        /// Поле предназначенное для кодирования оборудования, изделия или материала согласно принятым классификаторам
        /// </summary>
        public string CodeByClassification => _values[_knownIds.EquipmentCodeByClassification]?.ValueAsString();

        /// <summary>
        /// Идентификатор спеціалізації з довідника спеціалізацій
        /// </summary>
        public long LpSpecializationRecordId
        {
            get => _values[_knownIds.EquipmentTypeSpecializationFromDictionary].ValueAsLong().Value;
            set => _values[_knownIds.EquipmentTypeSpecializationFromDictionary].Set(value);
        }

        /// <summary>
        /// Назва виробника.
        /// </summary>
        public string ManufacturerName => _values[_knownIds.EquipmentManufacturerName]?.ValueAsString()?.Trim();

        /// <summary>
        /// Ідентифікатор виробника з довідника виробників.
        /// </summary>
        public long LpManufacturerRecordId
        {
            get => _values[_knownIds.EquipmentManufacturerFromDictionary].ValueAsLong().Value;
            set => _values[_knownIds.EquipmentManufacturerFromDictionary].Set(value);
        }

        public EquipmentType(List<IValue> values)
        {
            var metaData = new MetadataEquipmentType();

            CyraliaCategoryName = _lpMetadata.EquipmentFields.EquipmentCategoryName;
            CyraliaTypeName = _lpMetadata.EquipmentFields.EquipmentTypeTypeName;

            // Values are stored before validation so the metadata check runs against the filled
            // store rather than an empty one.
            SetValues(values);
            metaData.ValidateKeys(_values);
        }
    }
}
