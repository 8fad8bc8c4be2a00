/*
 * Adds the project-task fields to the shared metadata: human-readable key labels such as "Start
 * date" and a typed default for each. SetKeys appends these labels to the existing key list, and
 * SetDefaultValues adds their defaults to the existing default dictionary. The constructor calls
 * them in that order because the defaults are named by the keys.
 */
using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    public sealed class MetadataProjectTask : MetadataBase
    {
        public string StartDate { get; private set; }
        public string EndDate { get; private set; }
        public string ManagerId { get; private set; }

        public string MsProjectUniqueId { get; private set; }
        public string MsProjectId { get; private set; }

        public string BaselineStartDate { get; set; }
        public string BaselineEndDate { get; set; }

        public string Progress { get; set; }
        public string Project { get; set; }

        public MetadataProjectTask()
        {
            SetKeys();
            SetDefaultValues();
        }

        protected override void SetKeys()
        {
            // This appends instead of replacing, unlike MetaDataSettings, so keys already in the
            // list stay. These keys contain spaces, so they differ from the property names.
            _keys.AddRange(new List<string>
            {
                (StartDate = "Start date"),
                (EndDate = "End date"),
                (ManagerId = "Manager Id"),
                (MsProjectId = "MS Project task ID"),
                (MsProjectUniqueId = "MS Project task Unique ID"),
                (BaselineStartDate = "Baseline start date"),
                (BaselineEndDate = "Baseline end date"),
                (Progress = "Progress"),
                (Project = "Project Id")
            });
        }

        protected override void SetDefaultValues()
        {
            // Each default pairs a key with a starting value, an id from _knownIds, a flag, a
            // value type and 0. Dates start at DateTime.MinValue, except the baseline end, which
            // starts at DateTime.MaxValue. Ids start at -1, while progress and the two relations
            // start at 0.
            var list = new List<IValue>
            {
                Value.Create(StartDate, DateTime.MinValue, _knownIds.DateStart, false, ValueType.Date, 0),
                Value.Create(EndDate, DateTime.MinValue, _knownIds.DateEnd, false, ValueType.Date, 0),
                Value.Create(ManagerId, -1L, _knownIds.Managers, false, ValueType.Long, 0),
                Value.Create(MsProjectId, -1L, _knownIds.MsProjectId, true, ValueType.Long, 0),
                Value.Create(MsProjectUniqueId, -1L, _knownIds.MsProjectUniqueId, true, ValueType.Long, 0),
                Value.Create(BaselineStartDate, DateTime.MinValue, _knownIds.DateBaselineStart, true, ValueType.Date, 0),
                Value.Create(BaselineEndDate, DateTime.MaxValue, _knownIds.DateBaselineEnd, true, ValueType.Date, 0),
                Value.Create(Progress, 0L, _knownIds.Progress, true, ValueType.Long, 0),
                Value.Create(Project, 0L, _knownIds.Project, true, ValueType.Relation, 0),
                Value.Create(_knownIds.ParentTask, 0L, _knownIds.ParentTask, true, ValueType.Relation, 0)
            };

            // Adds each default under its Name. The parent-task entry is named by
            // _knownIds.ParentTask itself because it has no key property.
            list.ForEach(x => _defaultValues.Add(x.Name, x));
        }
    }
}
