/*
 * Holds one client project's link settings as a dictionary of IValue objects keyed by the
 * MetaDataSettings key names, together with the project's task relations. Instances start from
 * metadata defaults, from a given dictionary, or from the settings an IClientProjectAdapter
 * returns. The typed properties and setters all read or write entries of that dictionary. Save
 * writes every value as text through the adapter and then saves the task relations with the same
 * adapter. Copy and Paste use static fields, so a buffer filled by one instance can be pasted into
 * any other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Model.Adapters;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model
{
    public sealed class ProjectLinkSettings : ICloneable
    {
        /// <summary>
        /// This is both the source and the target for stored settings. The parameterless
        /// constructor leaves it unset, so SetProjectAdapter must be called before Save.
        /// </summary>
        private IClientProjectAdapter _projectAdapter;

        private IDictionary<string, IValue> _values;
        /// <summary>
        /// Fresh defaults are kept so SetRelation can clone them instead of changing the current
        /// value objects.
        /// </summary>
        private IDictionary<string, IValue> _defaultValues;

        /// <summary>
        /// A static buffer that Copy fills and Paste reads. It is null until the first Copy, which
        /// is what IsBufferEmpty checks.
        /// </summary>
        private static IDictionary<string, IValue> _bufferValues;
        private static ProjectTasksRelations _bufferRelations;
        private readonly MetaDataSettings _metaData = new MetaDataSettings();
        /// <summary>
        /// The long getters call .Value on the nullable result, so a value that reads as null
        /// throws InvalidOperationException. BimRef instead returns the nullable.
        /// </summary>
        public long ProjectId => _values[_metaData.ProjectId].ValueAsLong().Value;
        public string ProjectUniqueId => _values[_metaData.ProjectUniqueId].ValueAsString();
        public string ProjectName => _values[_metaData.ProjectName].ValueAsString();
        public string WorkplaceUniqueId => _values[_metaData.WorkplaceUniqueId].ValueAsString();
        public string WorkplaceName => _values[_metaData.WorkplaceName].ValueAsString();
        public string WorkplaceUrl => _values[_metaData.WorkplaceUrl].ValueAsString();
        public string WorkplaceTimeZone => _values[_metaData.WorkplaceTimeZone].ValueAsString();
        /// <summary>
        /// Each read builds a new ObjectType from the id and name pair written by SetTaskType.
        /// </summary>
        public ObjectType TaskType => new ObjectType(_values[_metaData.TaskTypeId].ValueAsLong().Value, _values[_metaData.TaskTypeName].ValueAsString());
        public ObjectType ProjectType => new ObjectType(_values[_metaData.ProjectTypeId].ValueAsLong().Value, _values[_metaData.ProjectTypeName].ValueAsString());
        public bool IsBufferEmpty => _bufferValues == null;
        public long ProjectFileId => _values[_metaData.ProjectFileId].ValueAsLong().Value;
        public long? BimRef => _values[_metaData.BimRef]?.ValueAsLong();
        public string BimName => _values[_metaData.BimName].ValueAsString();
        public long BuildingId => _values[_metaData.BuildingId].ValueAsLong().Value;
        public string BuildingName => _values[_metaData.BuildingName].ValueAsString();
        public ProjectTasksRelations TaskRelations { get; private set; }

        /// <summary>
        /// Leaves _projectAdapter and TaskRelations unset.
        /// </summary>
        public ProjectLinkSettings()
        {
            _defaultValues = _metaData.GetDefaultValues();
            _values = _metaData.GetDefaultValues();
        }

        public ProjectLinkSettings(IDictionary<string, IValue> settingsValues,
            IClientProjectAdapter clientProjectAdapter, ProjectTasksRelations tasksRelations = null)
        {
            _defaultValues = _metaData.GetDefaultValues();
            // This builds a new dictionary but keeps the caller's IValue objects, so Set calls
            // here also change them. Clone passes already-cloned values to avoid that sharing.
            _values = settingsValues.ToDictionary(x => x.Key, y => y.Value);

            _metaData.ValidateKeys(_values);
            _projectAdapter = clientProjectAdapter;
            // A null tasksRelations argument is replaced by a fresh relations object built from
            // the adapter.
            TaskRelations = tasksRelations ?? new ProjectTasksRelations(_projectAdapter);
        }

        public ProjectLinkSettings(IClientProjectAdapter projectAdapter)
        {
            _defaultValues = _metaData.GetDefaultValues();
            _projectAdapter = projectAdapter;
            // Loads the stored settings from the adapter and checks their keys against the
            // metadata before anything uses them.
            _values = _projectAdapter.GetSettingsDict();

            _metaData.ValidateKeys(_values);

            TaskRelations = new ProjectTasksRelations(_projectAdapter);
        }

        public void SetTaskType(IObjectType taskType)
        {
            // Id and name are written as a pair so that TaskType reads back the same object type.
            _values[_metaData.TaskTypeId].Set(taskType.Id);
            _values[_metaData.TaskTypeName].Set(taskType.Name);
        }

        public void SetProjectType(IObjectType projectType)
        {
            _values[_metaData.ProjectTypeId].Set(projectType.Id);
            _values[_metaData.ProjectTypeName].Set(projectType.Name);
        }

        public void SetProjectAdapter(IClientProjectAdapter projectAdapter)
        {
            _projectAdapter = projectAdapter;
        }

        public void Save()
        {
            // Every value is flattened with ValueAsString, so the adapter receives only text,
            // keyed the same way as _values.
            _projectAdapter.SaveSettingsDict(_values.ToDictionary(x => x.Key, y => y.Value.ValueAsString()));

            // Relations may come from a clone, a paste or another adapter, so the current adapter
            // is handed to them right before they save.
            TaskRelations.SetClientProjectAdapter(_projectAdapter);

            TaskRelations.Save();
        }

        public void SetRelation(Project renreRioProject)
        {
            // Replaces the entries with clones of the defaults that carry the project's id, unique
            // id and name, instead of calling Set on the current objects.
            _values[_metaData.ProjectId] = _defaultValues[_metaData.ProjectId].Clone(renreRioProject.Id);
            _values[_metaData.ProjectUniqueId] = _defaultValues[_metaData.ProjectUniqueId].Clone(renreRioProject.UniqueId);
            _values[_metaData.ProjectName] = _defaultValues[_metaData.ProjectName].Clone(renreRioProject.Name);
        }

        public void Copy()
        {
            // A deep copy: every value and the relations are cloned into the static buffer, so
            // later edits to this instance do not reach it.
            _bufferValues = _values.ToDictionary(x => x.Key, y => y.Value.Clone() as IValue);
            _bufferRelations = TaskRelations.Clone() as ProjectTasksRelations;
        }

        public void Paste()
        {
            // Pasting with nothing copied throws rather than leaving the settings unchanged.
            if (IsBufferEmpty) throw new Exception("Workplace link buffer is empty");

            // Clones again from the buffer, so the same buffer can be pasted into several
            // instances without them sharing values.
            _values = _bufferValues.ToDictionary(x => x.Key, y => y.Value.Clone() as IValue);
            TaskRelations = _bufferRelations.Clone() as ProjectTasksRelations;
        }

        /// <summary>
        /// Устанавливает только те настройки, которые относятся к указанному типу сушности
        /// </summary>
        public void SetDefaultLinkSettings<T>()
        {
            // Matching uses the simple type name, so any type named "Project" or "ProjectTask"
            // matches, whatever its namespace.
            var type = typeof(T).Name;
            var defaultSettings = _metaData.GetDefaultValues();

            // Resetting project settings also discards the task relations and replaces them with a
            // fresh set built from the current adapter.
            if (type == "Project")
                TaskRelations = new ProjectTasksRelations(_projectAdapter);

            // Walks the MetaDataSettings properties and resets only those whose tag equals the
            // type name. For a type named Project that covers ProjectId, ProjectUniqueId,
            // ProjectFileId, ProjectTypeId and ProjectTypeName, while TaskTypeId resets only for
            // ProjectTask. The untagged workplace settings are never touched.
            var properties = typeof(MetaDataSettings).GetProperties();

            foreach (var propertyInfo in properties)
            {
                var propAttributes = propertyInfo.GetCustomAttributes(false).OfType<MetaDataSettingsTypeAttribute>();

                if (!propAttributes.Any())
                    continue;

                var settingType = propAttributes.First();

                if (settingType.PropertyType != type)
                    continue;

                // The property name serves as the dictionary key, which works because
                // MetaDataSettings sets each key string equal to its property name. A setting
                // missing from either dictionary is skipped.
                if (_values.ContainsKey(propertyInfo.Name) && defaultSettings.ContainsKey(propertyInfo.Name))
                    _values[propertyInfo.Name] = defaultSettings[propertyInfo.Name].Clone() as Value;
            }
        }

        public IValue GetValue(string valueName)
        {
            // Returns the stored object itself, so changes made through it change these settings.
            return _values[valueName];
        }

        public void SetProjectName(string name)
        {
            _values[_metaData.ProjectName].Set(name);
        }
        public void SetProjectId(long id)
        {
            _values[_metaData.ProjectId].Set(id);
        }
        public void SetBimReference(long? id)
        {
            _values[_metaData.BimRef].Set(id);
        }

        public void SetBimName(string name)
        {
            _values[_metaData.BimName].Set(name);
        }

        public void SetProjectFileId(long id)
        {
            _values[_metaData.ProjectFileId].Set(id);
        }

        public void SetBuildingName(string buildingName)
        {
            _values[_metaData.BuildingName].Set(buildingName);
        }

        public void SetBuildingId(long id)
        {
            _values[_metaData.BuildingId].Set(id);
        }

        /// <summary>
        /// Only the four workplace entries change. SetDefaultLinkSettings never resets them because
        /// they carry no type tag.
        /// </summary>
        public void SetWorkplaceInfo(IRenreRioWorkplaceAdapter workplaceAdapter)
        {
            _values[_metaData.WorkplaceName].Set(workplaceAdapter.CurrentWorkplaceName);
            _values[_metaData.WorkplaceTimeZone].Set(workplaceAdapter.CurrentWorkplaceTimeZone);
            _values[_metaData.WorkplaceUniqueId].Set(workplaceAdapter.CurrentWorkplaceUniqueId);
            _values[_metaData.WorkplaceUrl].Set(workplaceAdapter.CurrentServerUrl);
        }

        public object Clone()
        {
            // The new instance goes through the dictionary constructor, so its keys are validated
            // again. It shares only the adapter with this one.
            return new ProjectLinkSettings(_values.ToDictionary(x => x.Key, y => y.Value.Clone() as IValue),
                _projectAdapter, TaskRelations?.Clone() as ProjectTasksRelations);
        }

        public void SetValue(string valueName, string newValue)
        {
            // An unknown name is ignored without error.
            if (!_values.TryGetValue(valueName, out var value)) return;

            try
            {
                // The text is parsed according to the stored value's type. "42" becomes 42 for Int
                // or Long, while text such as "abc" or an out-of-range number makes Parse throw.
                // Date, Relation or Invalid values throw ArgumentException.
                switch (value.ValueType)
                {
                    case ValueType.String:
                        value.Set(newValue);
                        break;
                    case ValueType.Int:
                        value.Set(Int32.Parse(newValue));
                        break;
                    case ValueType.Long:
                        value.Set(Int64.Parse(newValue));
                        break;
                    default:
                        throw new ArgumentException("Type not supported");
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }

}
