/*
 * Defines the key names and default values for the settings that link a client project to a
 * workplace, a project, a task type, a BIM model and a building. SetKeys gives each key property a
 * string equal to its own property name and collects these strings. SetDefaultValues then builds
 * one default per key, using -1 for identifiers and empty text for names, all typed Invalid. The
 * MetaDataSettingsType tags mark which settings belong to a project or to a project task, so
 * ProjectLinkSettings can find them by reflection and reset only that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    public sealed class MetaDataSettings : MetadataBase
    {
        [MetaDataSettingsType("Project")]
        public string ProjectId { get; private set; }
        [MetaDataSettingsType("Project")]
        public string ProjectUniqueId { get; private set; }
        [MetaDataSettingsType("Project")]
        public string ProjectFileId { get; set; }
        public string WorkplaceUniqueId { get; private set; }
        public string WorkplaceName { get; private set; }
        public string WorkplaceUrl { get; private set; }
        public string WorkplaceTimeZone { get; private set; }
        [MetaDataSettingsType("ProjectTask")]
        public string TaskTypeId { get; private set; }
        [MetaDataSettingsType("Project")]
        public string ProjectTypeId { get; private set; }
        [MetaDataSettingsType("Project")]
        public string ProjectTypeName { get; private set; }

        public MetaDataSettings()
        {
            // SetKeys must run first, because the defaults are named by the key properties, which
            // are null until SetKeys assigns them.
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            // This replaces the key list rather than extending it. Each assignment both sets the
            // property and yields the string added to the list, so ProjectTypeId holds
            // "ProjectTypeId". ProjectLinkSettings relies on this equality when it looks values up
            // by property name.
            _keys = new List<string>
            {
                (ProjectId = "ProjectId"),
                (ProjectUniqueId = "ProjectUniqueId"),
                (WorkplaceUniqueId = "WorkplaceUniqueId"),
                (ProjectFileId = "ProjectFileId"),
                (WorkplaceName = "WorkplaceName"),
                (WorkplaceUrl = "WorkplaceUrl"),
                (WorkplaceTimeZone = "WorkplaceTimeZone"),
                (TaskTypeId = "TaskTypeId"),
                (TaskTypeName = "TaskTypeName"),
                (ProjectTypeId = "ProjectTypeId"),
                (ProjectTypeName = "ProjectTypeName"),
                (BimRef = "BimRef"),
                (BimName = "BimName"),
                (BuildingName = "BuildingName"),
                (BuildingId = "BuildingId")
            };
        }

        protected override void SetDefaultValues()
        {
            // ToDictionary keys each default by its Name, so two defaults with the same name would
            // throw, and so would a null name. Every default is ValueType.Invalid, and
            // ProjectLinkSettings.SetValue throws ArgumentException for a value that still has
            // that type.
            _defaultValues = new List<IValue>
            {
                Value.CreateDefault(ProjectId, -1L,              string.Empty, ValueType.Invalid),
                Value.CreateDefault(ProjectUniqueId, string.Empty,   string.Empty, ValueType.Invalid),
                Value.CreateDefault(ProjectName, string.Empty,       string.Empty, ValueType.Invalid),
                Value.CreateDefault(ProjectFileId, -1L,  string.Empty, ValueType.Invalid),
                Value.CreateDefault(WorkplaceUrl, string.Empty,      string.Empty, ValueType.Invalid),
                Value.CreateDefault(WorkplaceName, string.Empty,     string.Empty, ValueType.Invalid),
                Value.CreateDefault(WorkplaceUniqueId, string.Empty, string.Empty, ValueType.Invalid),
                Value.CreateDefault(WorkplaceTimeZone, string.Empty, string.Empty, ValueType.Invalid),
                Value.CreateDefault(TaskTypeId, -1L,            string.Empty, ValueType.Invalid),
                Value.CreateDefault(TaskTypeName, string.Empty,     string.Empty, ValueType.Invalid),
                Value.CreateDefault(ProjectTypeId, -1L,          string.Empty, ValueType.Invalid),
                Value.CreateDefault(ProjectTypeName, string.Empty,  string.Empty, ValueType.Invalid),
                Value.CreateDefault(BimRef, -1L,                 string.Empty, ValueType.Invalid),
                Value.CreateDefault(BimName, string.Empty,          string.Empty, ValueType.Invalid),
                Value.CreateDefault(BuildingName, string.Empty,     string.Empty, ValueType.Invalid),
                Value.CreateDefault(BuildingId, -1L,             string.Empty, ValueType.Invalid),
            }.ToDictionary(x => x.Name, y => y);
        }
    }

}
