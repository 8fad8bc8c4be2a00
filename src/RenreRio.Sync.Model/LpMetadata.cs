/*
 * Builds a fixed catalogue of string keys, type names and attribute ids for a sync model, grouped
 * into nested classes that LpMetadata creates together in its constructor. Eight of the eleven
 * groups derive from MetadataBase; in SetKeys, each of them assigns every property its key and
 * collects the same strings into the inherited _keys list, in the order written. The building,
 * equipment and known-ids groups hold plain properties filled by a private method and build no
 * list. Every group is filled while its own constructor runs, so all values can be read as soon as
 * an LpMetadata exists, with no further calls needed.
 */
using System;
using System.Collections.Generic;

namespace RenreRio.Sync.Model
{
 
    /// <summary>
    /// Holds one instance of each nested metadata group; each LpMetadata creates its own instances,
    /// so two LpMetadata objects never hand out the same group object.
    /// </summary>
    public  class LpMetadata
    {
        /// <summary>
        /// Get-only, so the instance created in the constructor is the one every caller sees for
        /// the lifetime of this LpMetadata.
        /// </summary>
        public LpMetadataCommon Fields { get; }
        public LpMetadataObjectTypeFields ObjectTypeFields { get; }
        public LpMetadataAttributeFields AttributeFields { get; }
        public LpMetadataAttributesKnownIds AttributesKnownIds { get; }
        /// <summary>
        /// Response keys, read through a get-only property like the groups above.
        /// </summary>
        public LpMetadataResponseFields Response { get; }

        public LpMetadataFolderFields FolderFields { get; }
        /// <summary>
        /// ProjectFields is typed as LpMetadataObjectFields; no separate project class exists here.
        /// </summary>
        public LpMetadataObjectFields ProjectFields { get; }

        /// <summary>
        /// Unlike the groups above, these four have public setters, so a caller may replace a whole
        /// group object after construction, including its key list where it has one.
        /// </summary>
        public LpMetadataViewPointFields ViewPointFields { get; set; }
        public LpMetadataBuildingFields BuildingFields { get; set; }
        public LpMetadataRoomFields RoomFields { get; set; }
        public LpMetadataEquipmentFields EquipmentFields { get; set; }

        /// <summary>
        /// Creates every group eagerly, and each group's constructor fills its own values, so none
        /// of these properties is null right after construction; the four settable ones can still
        /// be set to null later.
        /// </summary>
        public LpMetadata()
        {
            Fields = new LpMetadataCommon();
            ObjectTypeFields = new LpMetadataObjectTypeFields();
            AttributeFields = new LpMetadataAttributeFields();
            AttributesKnownIds = new LpMetadataAttributesKnownIds();
            ProjectFields = new LpMetadataObjectFields();
            FolderFields = new LpMetadataFolderFields();
            Response = new LpMetadataResponseFields();
            ViewPointFields = new LpMetadataViewPointFields();
            BuildingFields= new LpMetadataBuildingFields();
            RoomFields= new LpMetadataRoomFields();
            EquipmentFields= new LpMetadataEquipmentFields();
        }

        /// <summary>
        /// Keys shared by many kinds of records. Id, UniqueId, BimRef, Name and Type are inherited
        /// from MetadataBase and are assigned here alongside the keys this class declares.
        /// </summary>
        public sealed class LpMetadataCommon : MetadataBase
        {
            /// <summary>
            /// Private setters mean these keys are only assigned inside SetKeys.
            /// </summary>
            public string Value { get; private set; }
            public string Values { get; private set; }
            public string Text { get; private set; }
            public string Level { get; private set; }
            public string Childs { get; private set; }
            public string StartDate { get; private set; }
            public string EndDate { get; private set; }
            public string CloseDate { get; private set; }
            public string Controllers { get; private set; }
            public string Managers { get; private set; }
            public string Executors { get; private set; }
            public string Project { get; private set; }


            public string ParentTask { get; private set; }
            public string Items { get; private set; }

            /// <summary>
            /// These five have public setters; reassigning one after construction changes the
            /// property but not the string already stored in _keys, because the list holds the
            /// value captured when SetKeys ran.
            /// </summary>
            public string HasSubFolders { get; set; }
            public string IsSystem { get; set; }
            /// <summary>
            /// Set to "Sync" in SetKeys, the only value in this group that starts with a capital
            /// letter, and it is stored in exactly that case.
            /// </summary>
            public string SyncAttPrefix { get; set; }
            public string Description { get; set; }
            public string Comment { get; set; }

            public LpMetadataCommon()
            {
                SetKeys();
            }

            /// <summary>
            /// Each parenthesized assignment sets the property and yields the assigned string, so
            /// the list receives exactly the property values in the written order, 24 entries in
            /// all. For example, (Value = "value") leaves Value equal to "value" and makes "value"
            /// the fourth entry, after "id", "uniqueId" and "bimRef". _keys is replaced, not
            /// appended to, each time this runs.
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (Id = "id"),
                    (UniqueId = "uniqueId"),
                    (BimRef= "bimRef"),
                    (Value = "value"),
                    (Values = "values"),
                    (Text = "text"),
                    (Name = "name"),
                    (Type = "type"),
                    (Level = "level"),
                    (Childs = "childs"),
                    (StartDate = "startDate"),
                    (EndDate = "endDate"),
                    (CloseDate = "closeDate"),
                    (Controllers = "controllers"),
                    (Managers = "managers"),
                    (Executors = "executors"),
                    (Project = "project"),
                    (ParentTask = "parentTask"),
                    (Items = "items"),
                    (HasSubFolders = "hasSubFolders"),
                    (IsSystem="isSystem"),
                    (SyncAttPrefix="Sync"),
                    (Description="description"),
                    (Comment="comment")
                };
            }


        }

        /// <summary>
        /// Keys for object-type records. SetKeys assigns the inherited Name but not Id or the other
        /// inherited members, so those keep whatever MetadataBase gives them and are absent from
        /// this group's _keys.
        /// </summary>
        public sealed class LpMetadataObjectTypeFields : MetadataBase
        {
            public string FullName { get; private set; }          
            public string IsAbstract { get; private set; }          
            public string HasSubTypes { get; private set; }          
            public LpMetadataObjectTypeFields()
            {
                SetKeys();
            }
            
            /// <summary>
            /// The list has four entries: "name", "fullName", "isAbstract", "hasSubTypes".
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (Name = "name"),
                    (FullName = "fullName"),
                    (IsAbstract = "isAbstract"),
                    (HasSubTypes = "hasSubTypes")
                };
            }
        }

        /// <summary>
        /// Two keys, "field" and "dataType". Both have public setters, so a caller can change them,
        /// but _keys keeps the strings assigned here.
        /// </summary>
        public sealed class LpMetadataAttributeFields :  MetadataBase
        {
            public string Field { get; set; }
            public string DataType { get; set; }
      

            public LpMetadataAttributeFields()
            {
                SetKeys();
            }
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (Field = "field"),
                    (DataType = "dataType")
                };
            }
        }

        /// <summary>
        /// Keys for object records such as projects; SetKeys assigns none of the inherited members,
        /// so the list holds only the twelve keys declared in this class.
        /// </summary>
        public sealed class LpMetadataObjectFields: MetadataBase
        {          
            public string IsClosed { get; private set; }            
            public string IsUnread { get; private set; }            
            public string IsMarked { get; private set; }
            /// <summary>
            /// The four Can* values are stored in PascalCase exactly as written ("CanRead",
            /// "CanEdit", "CanDelete", "CanUnread"), while every other key in this group starts
            /// lowercase; a case-sensitive comparison against them must match that case.
            /// </summary>
            public string CanRead { get; private set; }
            public string CanEdit { get; private set; }
            public string CanDelete { get; private set; }
            public string CanUnread { get; private set; }
            public string State { get; private set; }
            public string IsExpired { get; private set; }
            public string IsEditable { get; private set; }
            public string IsRouteTask { get; private set; }
            public string HasChildren { get; private set; }




            public LpMetadataObjectFields()
            {
                SetKeys();
            }

            /// <summary>
            /// Same assign-and-collect pattern as the other groups; order in the list follows the
            /// initializer, isClosed first and hasChildren last.
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (IsClosed = "isClosed"),
                    (IsUnread = "isUnread"),
                    (IsMarked = "isMarked"),
                    (CanRead = "CanRead"),
                    (CanEdit = "CanEdit"),
                    (CanDelete = "CanDelete"),
                    (CanUnread = "CanUnread"),
                    (State = "state"),
                    (IsExpired = "isExpired"),
                    (IsEditable = "isEditable"),
                    (IsRouteTask = "isRouteTask"),
                    (HasChildren = "hasChildren")
                };
            }
        }
        
        /// <summary>
        /// Keys for folder records. It declares its own HasSubFolders, IsSystem, IsEditable and
        /// Text, separate from the same-named members of LpMetadataCommon and
        /// LpMetadataObjectFields, though the strings assigned here are identical to theirs.
        /// </summary>
        public sealed class LpMetadataFolderFields : MetadataBase
        {
            public string SubKeys { get; private set; }
            public string FolderKey { get; private set; }
            public string HasGroupings { get; private set; }
            public string HasSubFolders { get; private set; }
            public string IsEditable { get; private set; }
            public string IsGrouping { get; private set; }
            public string IsSelectable { get; private set; }
            public string IsSmart { get; private set; }
            public string IsSystem { get; private set; }
            public string ShowObjectsCount { get; private set; }
            public string SortWeight { get; private set; }
            public string Text { get; private set; }
            public string ViewType { get; private set; }
            public string HasExportTemplate { get; private set; }

            public LpMetadataFolderFields()
            {
                SetKeys();
            }

            /// <summary>
            /// Of the inherited members only Id is assigned ("id"), so the list has fifteen entries
            /// with "id" first and "hasExportTemplate" last.
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (Id = "id"),
                    (SubKeys = "subKeys"),
                    (FolderKey = "folderKey"),
                    (HasGroupings = "hasGroupings"),
                    (HasSubFolders = "hasSubFolders"),
                    (IsEditable = "isEditable"),
                    (IsGrouping = "isGrouping"),
                    (IsSelectable = "isSelectable"),
                    (IsSmart = "isSmart"),
                    (IsSystem = "isSystem"),
                    (ShowObjectsCount = "showObjectsCount"),
                    (SortWeight = "sortWeight"),
                    (Text = "text"),
                    (ViewType = "viewType"),
                    (HasExportTemplate = "hasExportTemplate")
                };
            }
        }

        /// <summary>
        /// Category, type and dictionary names for building data, held as plain settable strings;
        /// it does not derive from MetadataBase and keeps no key list.
        /// </summary>
        public class LpMetadataBuildingFields
        {
            public string BuildingCategoryName { get; set; }
            public string BuildingTypeName { get; set; }
            public string BimCategoryName { get; set; }
            public string BimTypeName { get; set; }
            public string LevelsTypeName { get; set; }
            public string SpecializationDictionaryName { get; set; }
            public string ManufacturerDictionaryName { get; set; }
            public string RootBuildingObjectSyncId { get; set; }
            public LpMetadataBuildingFields()
            {
                SetFields();
            }

            /// <summary>
            /// Values come in pairs: BimCategoryName and BimTypeName are both "Bim", and
            /// BuildingCategoryName and BuildingTypeName hold the same Russian-language string,
            /// which is also the value of LpMetadataEquipmentFields.EquipmentCategoryName. Setting
            /// one member of a pair later leaves its partner unchanged.
            /// </summary>
            private void SetFields()
            {
                BimCategoryName = "Bim";
                BimTypeName = "Bim";
                BuildingCategoryName = "Здание";
                BuildingTypeName = "Здание";
                RootBuildingObjectSyncId = "RootBuildingObject";
                LevelsTypeName = "Этаж";
                SpecializationDictionaryName = "Специализация оборудования";
                ManufacturerDictionaryName = "Производитель";
            }
        }

        /// <summary>
        /// Stores two Russian-language type names through the MetadataBase key pattern, so _keys
        /// here holds those names rather than field keys.
        /// </summary>
        public sealed class LpMetadataRoomFields : MetadataBase
        {
            public string RoomTypeName { get; private set; }
            public string RoomGroupTypeName { get; private set; }
      
            public LpMetadataRoomFields()
            {
                SetKeys();
            }
            /// <summary>
            /// RoomGroupTypeName holds two parts joined by a dot and is stored as one string, dot
            /// included; neither inherited Id nor Name is assigned.
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (RoomTypeName = "Помещение"),
                    (RoomGroupTypeName = "Группа помещений.Назначение")
                };
            }
        }

        /// <summary>
        /// Plain class with private setters, so its three names cannot be changed after
        /// construction; its SetKeys only fills properties and builds no list.
        /// </summary>
        public class LpMetadataEquipmentFields
        {
            public string EquipmentCategoryName { get; private set; }
            public string EquipmentTypeTypeName { get; private set; }
            public string EquipmentInstanceTypeName { get; private set; }

            public LpMetadataEquipmentFields()
            {
                SetKeys();
            }

            private void SetKeys()
            {
                 // EquipmentTypeTypeName and EquipmentInstanceTypeName share the same text before
                 // the dot and differ only after it; EquipmentCategoryName repeats the building
                 // category string.
                 EquipmentCategoryName = "Здание";
                 EquipmentTypeTypeName = "Оборудование.Тип";
                EquipmentInstanceTypeName = "Оборудование.Экземпляр";
            }
        }



        /// <summary>
        /// Lower-cased attribute identifiers, named for rooms, levels, equipment, dictionaries,
        /// buildings, BIM data and tasks. It does not derive from MetadataBase and builds no key
        /// list, so each id can only be read through its own property.
        /// </summary>
        public sealed class LpMetadataAttributesKnownIds 
        {
            public string Name { get; private set; } 
          
            public string RoomNumber { get; private set; } 
            public string RoomFunctionAsString { get; private set; } 
            public string RoomArea { get; private set; } 
            public string RoomVolume { get; private set; } 
            public string RoomTemperatureRegime { get; private set; } 
            public string RoomFloorFinishing { get; private set; } 
            public string RoomWallFinishing { get; private set; } 
            public string RoomCeilingFinishing { get; private set; } 
            public string RoomCeilingHeight { get; private set; }
            public string RoomName { get; private set; }
            public string RoomProject { get; private set; }
            public string RoomFunctionAsLink { get; private set; }
            public string RoomEquipmentInstances { get; private set; }

            public string LevelRooms { get; set; }

            public string ViewPoints { get; set; }

            public string EquipmentName { get; set; }
            public string EquipmentTypeName { get; set; }
            public string EquipmentTypeMark { get; set; }
            public string EquipmentFamilyType { get; set; }
            public string EquipmentPower { get; set; }
            public string EquipmentVoltage { get; set; }
            public string EquipmentManufacturerName { get; set; }
            public string EquipmentManufacturerFromDictionary { get; set; }
            public string EquipmentTypeComment { get; set; }
            public string EquipmentDescription { get; set; }
            public string EquipmentInstanceEquipmentType { get; set; }
            public string EquipmentInstanceRoom { get; set; }
            
            /// <summary>
            /// Private setter, unlike the public setters of the equipment ids around it, so callers
            /// cannot replace this id.
            /// </summary>
            public string EquipmentInstanceOutsideRoomBuilding { get; private set; }
            public string EquipmentCodeByClassification { get; set; }
            public string DictionarySpecializationShortName { get; set; }
            public string DictionarySpecializationFullName { get; set; }
            public string DictionarySpecializationCode { get; set; }
            public string EquipmentTypeSpecializationFromDictionary { get; set; }
            public string DictionaryManufacturerShortName { get; set; }

            public string BuildingLevels { get; set; }
            public string Building { get; set; }
            public string BuildingBimModels { get; set; }
            public string RoomLevelAsLink { get; set; }
            /// <summary>
            /// These three Revit ids have private setters and are fixed once SetKeys has run.
            /// </summary>
            public string BuildingElementRevitId { get; private set; }
            public string BuildingElementRevitUniqueId { get; private set; }
            public string BuildingElementRevitExportId { get; private set; }

            /// <summary>
            /// Assigned the literal "id" rather than a lowered property name, the same string as
            /// LpMetadataCommon.Id.
            /// </summary>
            public string CyraliaObjectId { get; set; }
            public string BimRef { get; set; }
            public string BimVersions { get; set; }
            public string BimVersionNum { get; set; }
            public string BimLinkedModels { get; set; }

            public string BuildingGroupsOfBuildingElements { get; set; }
            public string BuildingEquipmentTypes { get; set; }
            public string BuildingEquipmentInstancesOutside { get; set; }
            public string Author { get; set; }
            
            /// <summary>
            /// Lowers to "uniqueid", which differs in case from LpMetadataCommon.UniqueId
            /// ("uniqueId"); a case-sensitive comparison treats the two as different keys.
            /// </summary>
            public string Uniqueid { get; set; }
            /// <summary>
            /// Assigned the literal "type", the same string as LpMetadataCommon.Type.
            /// </summary>
            public string CyraliaObjectType { get; set; }
            public string DateStart { get; private set; }
            public string DateEnd { get; private set; }
            public string DateCreation { get; private set; }
            public string DateArchived { get; private set; }
            public string Managers { get; private set; }
            public string Executors { get; private set; }



            /// <summary>
            /// Both MsProject ids have private setters and are set only in SetKeys.
            /// </summary>
            public string MsProjectUniqueId { get; private set; }
            public string MsProjectId { get; private set; }

            public string DateBaselineStart { get; set; }
            public string DateBaselineEnd { get; set; }
            public string Progress { get; set; }
            public string Project { get; set; }
            public string ProjectTasks { get; set; }
            public string ParentTask { get; set; }
            public string SubTasks { get; set; }


            public LpMetadataAttributesKnownIds()
            {
                SetKeys();
            }
            /// <summary>
            /// Each id is the PascalCase property name passed through ToLower(), which uses the
            /// current culture's casing rules; for example "BuildingElementRevitId".ToLower() gives
            /// "buildingelementrevitid". Only CyraliaObjectId and CyraliaObjectType are literals
            /// instead. The values are computed once here, at construction, and are not recomputed
            /// later.
            /// </summary>
            private void SetKeys()
            {
                // Yields "name", the same string LpMetadataCommon assigns to Name.
                Name = "Name".ToLower();

                CyraliaObjectId = "id";
                BimRef = "BimRef".ToLower();
                BimVersions = "BimVersions".ToLower();
                BimVersionNum = "BimVersionNum".ToLower();
                BimLinkedModels = "BimLinkedModels".ToLower();

                this.Building = "Building".ToLower();
                BuildingElementRevitId = "BuildingElementRevitId".ToLower();
                BuildingElementRevitUniqueId = "BuildingElementRevitUniqueId".ToLower();
                BuildingElementRevitExportId = "BuildingElementRevitExportId".ToLower();

                BuildingGroupsOfBuildingElements = "BuildingGroupsOfBuildingElements".ToLower();
                BuildingEquipmentTypes = "BuildingEquipmentTypes".ToLower();
                BuildingEquipmentInstancesOutside = "BuildingEquipmentInstancesOutside".ToLower();
                BuildingLevels = "BuildingLevels".ToLower();
                BuildingBimModels = "BuildingBimModels".ToLower();

                RoomProject = "RoomProject".ToLower();
                RoomName = "RoomName".ToLower();
                RoomNumber = "RoomNumber".ToLower();
                RoomFunctionAsString = "RoomFunctionAsString".ToLower();
                RoomFunctionAsLink = "RoomFunctionAsLink".ToLower();
                RoomLevelAsLink = "RoomLevelAsLink".ToLower();
                RoomArea = "RoomArea".ToLower();
                RoomVolume = "RoomVolume".ToLower();
                RoomTemperatureRegime = "RoomTemperatureRegime".ToLower();
                RoomFloorFinishing = "RoomFloorFinishing".ToLower();
                RoomWallFinishing = "RoomWallFinishing".ToLower();
                RoomCeilingFinishing = "RoomCeilingFinishing".ToLower();
                RoomCeilingHeight = "RoomCeilingHeight".ToLower();                
                RoomEquipmentInstances = "RoomEquipmentInstances".ToLower();

                LevelRooms = "LevelRooms".ToLower();

                ViewPoints = "ViewPoints".ToLower();

                EquipmentName = "EquipmentName".ToLower();
                EquipmentTypeName = "EquipmentTypeName".ToLower();
                EquipmentTypeMark = "EquipmentTypeMark".ToLower();
                EquipmentFamilyType = "EquipmentFamilyType".ToLower();
                EquipmentPower = "EquipmentPower".ToLower();
                EquipmentVoltage = "EquipmentVoltage".ToLower();
                EquipmentManufacturerName = "EquipmentManufacturerName".ToLower();
                EquipmentManufacturerFromDictionary = "EquipmentManufacturerFromDictionary".ToLower();
                EquipmentTypeComment = "EquipmentTypeComment".ToLower();
                EquipmentDescription = "EquipmentDescription".ToLower();                
                EquipmentCodeByClassification = "EquipmentCodeByClassification".ToLower();                
                EquipmentTypeSpecializationFromDictionary = "EquipmentTypeSpecializationFromDictionary".ToLower();                
                EquipmentInstanceOutsideRoomBuilding = "EquipmentInstanceOutsideRoomBuilding".ToLower();
                EquipmentInstanceEquipmentType = "EquipmentInstanceEquipmentType".ToLower();
                EquipmentInstanceRoom = "EquipmentInstanceRoom".ToLower();

                DictionarySpecializationShortName = "DictionarySpecializationShortName".ToLower(); 
                DictionarySpecializationFullName = "DictionarySpecializationFullName".ToLower(); 
                DictionarySpecializationCode = "DictionarySpecializationCode".ToLower(); 
                DictionaryManufacturerShortName = "DictionaryManufacturerShortName".ToLower(); 


                Author = "Author".ToLower();
                Uniqueid = "Uniqueid".ToLower();
                CyraliaObjectType = "type";

                DateBaselineStart = "DateBaselineStart".ToLower();
                DateBaselineEnd = "DateBaselineEnd".ToLower();
                DateStart = "DateStart".ToLower();
                DateEnd = "DateEnd".ToLower();
                DateCreation = "DateCreation".ToLower();
                DateArchived = "DateArchived".ToLower();                
                Managers = "Managers".ToLower();
                Executors = "Executors".ToLower();
                MsProjectId = "MsProjectId".ToLower();
                MsProjectUniqueId = "MsProjectUniqueId".ToLower();
                Progress = "Progress".ToLower();
                ParentTask = "ParentTask".ToLower();
                Project = "Project".ToLower();
                ProjectTasks = "ProjectTasks".ToLower();
                SubTasks = "SubTasks".ToLower();
            }

        }

        /// <summary>
        /// Keys for a saved view, where property names differ from the stored keys: CameraPoint
        /// holds "eye" and TargetPoint holds "target". SectionBoxMin and SectionBoxMax hold the
        /// bare "min" and "max", with no "sectionBox" prefix.
        /// </summary>
        public sealed class LpMetadataViewPointFields : MetadataBase
        {
            public string CameraPoint { get; private set; }
            public string TargetPoint { get; private set; }
            public string SectionBox { get; private set; }
            public string SectionBoxMin { get; private set; }
            public string SectionBoxMax { get; private set; }



            public LpMetadataViewPointFields()
            {
                SetKeys();
            }

            /// <summary>
            /// Five entries in the order eye, target, sectionBox, min, max; the trailing comma is
            /// allowed in a C# collection initializer and adds no element.
            /// </summary>
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (CameraPoint = "eye"),
                    (TargetPoint = "target"),
                    (SectionBox = "sectionBox"),
                    (SectionBoxMin = "min"),
                    (SectionBoxMax = "max"),
                };
            }
        }

        /// <summary>
        /// A single key, "isSuccess"; its setter is public, but as in the other groups, reassigning
        /// it does not change the string already stored in _keys.
        /// </summary>
        public sealed class LpMetadataResponseFields : MetadataBase
        {
            public string IsSuccess { get; set; }
            public LpMetadataResponseFields()
            {
                SetKeys();
            }
            protected override void SetKeys()
            {
                _keys = new List<string>()
                {
                    (IsSuccess= "isSuccess")
                };
            }
        }
    }

}
