/*
 * Keeps project tasks in a list plus a map by id for lookup.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace RenreRio.Sync.Model;

[DataContract]
public class ProjectTasks
{
    private Dictionary<long, ProjectTask> _taskMap;

    /// <summary>
    /// If _taskMap is null, it is rebuilt from all Items on first access.
    /// </summary>
    public Dictionary<long, ProjectTask> TaskMap => _taskMap ?? (_taskMap = Items.ToDictionary(x => x.Id, y => y));

    [DataMember]
    public List<ProjectTask> Items { get; }

    public ProjectTask this[long index] => GetTask(index);

    public ProjectTasks()
    {
        Items = new List<ProjectTask>();
        _taskMap = new Dictionary<long, ProjectTask>();
    }

    /// <summary>Put all project tasks in hash table for quick search by id</summary>
    public void Add(IEnumerable<ProjectTask> tasks)
    {
        foreach (var task in tasks)
        {
            Items.Add(task);
            // Tasks with Id 0 or below stay only in Items; a repeated positive id makes
            // Dictionary.Add throw ArgumentException.
            if (task.Id > 0) _taskMap.Add(task.Id, task);
        }
    }

    /// <summary>Try to found project task by id</summary>
    public ProjectTask GetTask(long id)
    {
        // Returns null for an unknown id.
        return TaskMap.ContainsKey(id) ? TaskMap[id] : null;
    }
}
