/*
 * Represents a project as a BaseObject whose name, id and unique id come from LinkSettings, while
 * the start and end dates live in the base value store under known ids. Both constructors create
 * empty tasks and link settings and set the start to the current local time. The value-based
 * constructor also copies the object id and name into LinkSettings. SetCyraliaId pushes a new id
 * into the link settings, the base object and the tasks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;
using Value = RenreRio.Sync.Model.Value;
using ValueType = RenreRio.Plugin.Sdk.Abstract.Value.ValueType;

namespace RenreRio.Sync.Model;

[DataContract]
public class Project : BaseObject
{
    public ProjectLinkSettings LinkSettings { get; set; }

    public override string Name => LinkSettings.ProjectName;

    [DataMember]
    public DateTime? ProjectStart
    {
        get
        {
            // Returns null when no start value is stored, since the default for DateTime? is null.
            return _values.TryGetValue(_knownIds.DateStart, out var value) ? value.ValueAsDateTime() : default;
        }
        // Each set replaces the stored entry with a new value object, so assigning null still
        // leaves an entry under the start known id.
        set => _values[_knownIds.DateStart] = Value.Create("Start date", value, _knownIds.DateStart, false,
            ValueType.DateTime);
    }
    
    [DataMember]
    public DateTime? ProjectEnd
    {
        get
        {
            return _values.TryGetValue(_knownIds.DateEnd, out var value) ? value.ValueAsDateTime() : default;
        }
        set => _values[_knownIds.DateEnd] = Value.Create("End date", value, _knownIds.DateEnd, false,
            ValueType.DateTime);
    }

    public override long Id => LinkSettings.ProjectId;

    public override string UniqueId => LinkSettings.ProjectUniqueId;

    [DataMember] public ProjectTasks Tasks { get; private set; }
    
    public BimElementIdType BimElementIdType { get; set; } = BimElementIdType.ObjectId;

    private readonly MetadataProjectTask _taskMetaData;

    public Project()
    {
        Tasks = new ProjectTasks();
        LinkSettings = new ProjectLinkSettings();
        ProjectStart = DateTime.Now;
        
        _taskMetaData = new MetadataProjectTask();
    }

    public Project(List<IValue> values, ICyraliaObjectTemplate template) : base(values, template)
    {
        Tasks = new ProjectTasks();
        LinkSettings = new ProjectLinkSettings();
        LinkSettings.SetProjectId(CyraliaObjectId);
        LinkSettings.SetProjectName(GetValue(_knownIds.Name).ValueAsString());
        ProjectStart = DateTime.Now;
        
        _taskMetaData = new MetadataProjectTask();
    }

    public override string ToString()
    {
        return Name;
    }

    public void SetCyraliaId(long id)
    {
        LinkSettings.SetProjectId(id);
        CyraliaObjectId = id;

        // Устанавливаем ID проекта во всех задачах батча
        foreach (var projectTask in Tasks.Items.Where(x => x.Project != null))
        {
            // Only tasks whose Project is non-null reach this line, and each gets the new id
            // written into its project value.
            projectTask.GetValue(_knownIds.Project).Set(id);
        }
    }
}
