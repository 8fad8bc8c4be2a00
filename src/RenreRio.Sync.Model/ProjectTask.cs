/*
 * Wraps a dictionary of IValue entries keyed by known ids and exposes typed, read-only views of
 * them (project ids, dates, progress, manager) alongside a task tree. The Parent setter writes the
 * parent's CyraliaObjectId into the child's ParentTask value, and SetCyraliaId later rewrites that
 * value in every child, so the two stay in step when ids change. AddChildren assigns Parent to
 * each task, then appends the tasks in a fixed order. IsRoot depends only on whether a Project was
 * given through the first constructor or SetProject.
 */
namespace RenreRio.Sync.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.Serialization;

    using RenreRio.Plugin.Sdk.Abstract.Model;
    using RenreRio.Plugin.Sdk.Abstract.Template;
    using RenreRio.Plugin.Sdk.Abstract.Value;
    using RenreRio.Sync.Model.Comparers;
    using RenreRio.Sync.Model.Extensions;

    using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

    [DataContract]
    [DebuggerDisplay("{Name}; CyraliaId:{CyraliaObjectId}; ID: {MsProjectId}; UniqueId: {MsProjectUniqueId}")]
    public class ProjectTask : BaseObject, IBaseObject
    {
        /// <summary>
        /// Used by the dictionary and list constructors to validate the keys after loading; the
        /// template-based constructor never assigns it, so it stays null there.
        /// </summary>
        private readonly MetadataProjectTask _taskMetaData;

        private ProjectTask _parent;

        private List<ProjectTask> _children;

        public string MsProjectId
        {
            get
            {
                IValue value;
                // Returns null when the entry is absent, otherwise the stored value's string form.
                return _values.TryGetValue(_knownIds.MsProjectId, out value) ? value.ValueAsString() : null;
            }
        }

        public string MsProjectUniqueId
        {
            get
            {
                IValue value;
                return _values.TryGetValue(_knownIds.MsProjectUniqueId, out value) ? value.ValueAsString() : null;
            }
        }

        /// <summary>
        /// Only a ProjectTask is accepted; a null or other type fails the cast and throws, so a
        /// parent can be replaced but never cleared.
        /// </summary>
        public override IBaseObject Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                var parentTask = value as ProjectTask;
                if (parentTask == null)
                {
                    throw new ArgumentException("Parent object type must be ProjectTask");
                }

                if (!_values.ContainsKey(_knownIds.ParentTask))
                {
                    // On first assignment a Long ParentTask value is created; later assignments
                    // overwrite it with the new parent's id.
                    _values.Add(_knownIds.ParentTask, Value.Create(_knownIds.ParentTask, parentTask.CyraliaObjectId, _knownIds.ParentTask, true, ValueType.Long, 0));
                }
                else
                {
                    _values[_knownIds.ParentTask].Set(parentTask.CyraliaObjectId);
                }

                _parent = parentTask;
            }
        }

        public ProjectTask Previous { get; set; }

        public ProjectTask Next { get; set; }

        public DateTime? StartDate
        {
            get
            {
                IValue value;
                return _values.TryGetValue(_knownIds.DateStart, out value) ? value.ValueAsDateTime() : default(DateTime?);
            }
        }

        public DateTime? EndDate
        {
            get
            {
                DateTime? endDate;
                IValue value;
                if (!_values.TryGetValue(_knownIds.DateEnd, out value))
                {
                    endDate = default(DateTime?);
                }
                else
                {
                    endDate = value.ValueAsDateTime();
                }

                // Nullable Equals is true only when a value is present and equals
                // DateTime.MinValue, which is reported as null just like a missing entry.
                if (endDate.Equals(DateTime.MinValue))
                {
                    return null;
                }

                return endDate;
            }
        }

        public DateTime? BaselineStartDate
        {
            get
            {
                DateTime? baselineStartDate;
                IValue value;
                if (!_values.TryGetValue(_knownIds.DateBaselineStart, out value))
                {
                    baselineStartDate = default(DateTime?);
                }
                else
                {
                    baselineStartDate = value.ValueAsDateTime();
                }

                // Same DateTime.MinValue-as-absent rule as EndDate.
                return !baselineStartDate.Equals(DateTime.MinValue) ? baselineStartDate : default(DateTime?);
            }
        }

        public DateTime? BaselineEndDate
        {
            get
            {
                DateTime? endDate;
                IValue value;
                if (!_values.TryGetValue(_knownIds.DateBaselineEnd, out value))
                {
                    endDate = default(DateTime?);
                }
                else
                {
                    endDate = value.ValueAsDateTime();
                }

                // Unlike the other dates, the baseline end treats DateTime.MaxValue as absent,
                // while DateTime.MinValue passes through unchanged.
                if (endDate.Equals(DateTime.MaxValue))
                {
                    return null;
                }

                return endDate;
            }
        }

        public long? Progress
        {
            get
            {
                // Null when the Progress entry is absent.
                return GetPropertyValue<long?>(_knownIds.Progress, default(long?));
            }
        }

        public string ManagerId
        {
            get
            {
                IValue value;
                return _values.TryGetValue(_knownIds.Managers, out value) ? value.ValueAsString() : null;
            }
        }

        public Project Project { get; private set; }

        public List<ProjectTask> Children
        {
            get
            {
                // Returns a copy, so adding to or removing from the result leaves the tree
                // unchanged; use AddChildren to modify it.
                return _children.ToList();
            }
        }

        public bool IsRoot
        {
            get { return Project != null; }
        }

        public ProjectTask(IDictionary<string, IValue> values, Project project)
        {
            Project = project;
            _children = new List<ProjectTask>();
            _taskMetaData = new MetadataProjectTask();
            // Copies the entries into a new dictionary, so later additions here do not reach the
            // caller's dictionary, though the IValue objects themselves are shared.
            _values = values.ToDictionary(x => x.Key, y => y.Value);
            _taskMetaData.ValidateKeys(_values);
        }

        public ProjectTask(List<IValue> values, ICyraliaObjectTemplate template)
            : base(values, template)
        {
            _children = new List<ProjectTask>();
            // Guarantees both project id entries exist with a null string, so their getters find
            // an entry even when the template supplied none.
            if (!_values.ContainsKey(_knownIds.MsProjectId))
            {
                _values[_knownIds.MsProjectId] = Value.Create(_knownIds.MsProjectId, null, _knownIds.MsProjectId, true, ValueType.String, 0);
            }

            if (!_values.ContainsKey(_knownIds.MsProjectUniqueId))
            {
                _values[_knownIds.MsProjectUniqueId] = Value.Create(_knownIds.MsProjectUniqueId, null, _knownIds.MsProjectUniqueId, true, ValueType.String, 0);
            }
        }

        public ProjectTask(List<IValue> values)
        {
            _children = new List<ProjectTask>();
            _taskMetaData = new MetadataProjectTask();
            SetValues(values);
            _taskMetaData.ValidateKeys(_values);
        }

        public void AddChildren(List<ProjectTask> tasks)
        {
            // Parents are assigned before sorting, and each child records this task's current
            // CyraliaObjectId, which SetCyraliaId can later rewrite.
            tasks.ForEach(task => task.Parent = this);
            if (_children == null)
            {
                _children = new List<ProjectTask>();
            }

            var orphans = new List<ProjectTask>(tasks.Count);
            var normTasks = new List<ProjectTask>();
            foreach (var task in tasks)
            {
                int res;
                // Ids that are blank or not valid Int32 text, such as "abc" or "3000000000",
                // become orphans.
                if (string.IsNullOrWhiteSpace(task.MsProjectId) || !int.TryParse(task.MsProjectId, out res))
                {
                    orphans.Add(task);
                    continue;
                }

                normTasks.Add(task);
            }

            // Parsable ids are ordered with NaturalStringComparer and ties broken by
            // CyraliaObjectId; orphans follow, ordered by CyraliaObjectId only.
            var norm = normTasks.OrderBy(x => x.MsProjectId, new NaturalStringComparer()).ThenBy(x => x.CyraliaObjectId).ToList();
            norm.AddRange(orphans.OrderBy(x => x.CyraliaObjectId));
            // New tasks are appended after any existing children, which are not re-sorted.
            _children.AddRange(norm);
        }

        public void SetCyraliaId(long id)
        {
            CyraliaObjectId = id;
            // Stops early when there are no children or when the first child is null.
            if (_children?.FirstOrDefault() == null)
            {
                return;
            }

            _children.ForEach(x =>
                              {
                                  // A child whose ParentTask lookup yields null is skipped by the
                                  // null-conditional call.
                                  var valueT = x.GetValue(_knownIds.ParentTask);
                                  valueT?.Set(id);
                              });
        }

        public void SetProject(Project project)
        {
            // Passing null makes IsRoot false again.
            Project = project;
        }
    }
}
