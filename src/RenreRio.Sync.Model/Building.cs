/*
 * Root object of a client building model, holding levels, room groups, equipment types, equipment
 * outside rooms, dictionaries and a map from sync id to element. Rooms are reached only through
 * their levels, and the two Get methods flatten that tree into new lists on each call.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model
{
    public class Building : BaseObject
    {
        /// <summary>
        /// Specializations
        /// </summary>
        public LpDictionary<Specialization> Specializations { get; set; }

        /// <summary>
        /// Manufacturers
        /// </summary>
        public LpDictionary<Manufacturer> Manufacturers { get; set; }

        /// <summary>
        /// These collections are get-only and are created once in the constructor, so callers fill
        /// them rather than replace them.
        /// </summary>
        public List<Level> Levels { get; }
        public List<RoomGroup> RoomGroups { get; }
        public List<EquipmentType> EquipmentTypes { get; }
        public List<EquipmentInstance> EquipmentOutside { get;}

        public Dictionary<string, IBaseObject> SyncIdToBuildingElement { get; set; }

        /// <summary>
        /// The base constructor adds the default entries first; the supplied values are merged
        /// next, and the combined dictionary is then checked by ValidateKeys before the collections
        /// are created.
        /// </summary>
        public Building(List<IValue> values, ICyraliaObjectTemplate cyraliaObjectTemplate = null)
        {
            SetValues(values);
            _metadataBase.ValidateKeys(_values);

            Levels = new List<Level>();
            RoomGroups = new List<RoomGroup>();
            EquipmentTypes = new List<EquipmentType>();
            EquipmentOutside = new List<EquipmentInstance>();
            SyncIdToBuildingElement = new Dictionary<string, IBaseObject>();

            CyraliaCategoryName = _lpMetadata.BuildingFields.BuildingCategoryName;
            CyraliaTypeName = _lpMetadata.BuildingFields.BuildingTypeName;
            Template = cyraliaObjectTemplate;
        }

        /// <summary>
        /// Collects rooms level by level, in level order; rooms held only in RoomGroups are not
        /// included.
        /// </summary>
        public List<Room> GetAllRooms()
        {
            List<Room> lpRooms = new List<Room>();
            foreach (var lpLevel in Levels)
            {
                lpRooms.AddRange(lpLevel.Rooms);
            }

            return lpRooms;
        }

        /// <summary>
        /// Covers only equipment listed in rooms, so EquipmentOutside is not part of the result.
        /// </summary>
        public List<EquipmentInstance> GetAllEquipmentInstancesInRooms()
        {
            var lpRooms = GetAllRooms();
            List<EquipmentInstance> result = new List<EquipmentInstance>();
            foreach (var lpRoom in lpRooms)
            {
                result.AddRange(lpRoom.Equipment);
            }
            return result;
        }
    }
}
