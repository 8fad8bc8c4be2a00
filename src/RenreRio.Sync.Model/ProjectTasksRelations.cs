/*
 * Keeps relations between this system's tasks and client tasks in two dictionaries that index the
 * same ObjectRelation objects, one by LpObjectId and one by ClientObjectSyncId. Load and Save move
 * relations through the client project adapter. Set and Delete update both indexes, and each
 * lookup reads whichever index matches the id it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Model;

public class ProjectTasksRelations : ICloneable
{
    private IClientProjectAdapter _clientProjectAdapter;

    /// <summary>Link between client task id and renrerio task id</summary>
    private Dictionary<long, ObjectRelation> _taskRelationsByLpTaskId;

    /// <summary>Link between client unique task id and task relation</summary>
    private Dictionary<string, ObjectRelation> _taskRelationsBySyncId;
    private ProjectTasksRelations(IClientProjectAdapter projectAdapter,
        IEnumerable<ObjectRelation> taskRelations)
    {
        _clientProjectAdapter = projectAdapter;
        _taskRelationsByLpTaskId =
            taskRelations.ToDictionary(x => x.LpObjectId, y => y);
        _taskRelationsBySyncId =
            taskRelations.ToDictionary(x => x.ClientObjectSyncId, y => y);
    }

    /// <summary>
    /// Only the LpObjectId index is checked.
    /// </summary>
    public bool IsEmpty => !_taskRelationsByLpTaskId.Any();

    public ProjectTasksRelations(IClientProjectAdapter projectAdapter)
    {
        _clientProjectAdapter = projectAdapter;
        _taskRelationsByLpTaskId = new Dictionary<long, ObjectRelation>();
        _taskRelationsBySyncId = new Dictionary<string, ObjectRelation>();
    }

    public void Load()
    {
        var relations = _clientProjectAdapter.GetTaskRelations();
        // Replaces both indexes with what the adapter returns; duplicate ids in that result make
        // ToDictionary throw ArgumentException.
        _taskRelationsByLpTaskId =
            relations.ToDictionary(x => x.LpObjectId, y => y);
        _taskRelationsBySyncId =
            relations.ToDictionary(x => x.ClientObjectSyncId, y => y);
    }

    public void SetClientProjectAdapter(IClientProjectAdapter projectAdapter)
    {
        _clientProjectAdapter = projectAdapter;
    }

    public void Save()
    {
        // Only the LpObjectId index is handed to the adapter, as a new dictionary.
        _clientProjectAdapter.SaveTaskRelations(_taskRelationsByLpTaskId.ToDictionary(x => x.Key, y => y.Value));
    }

    public object Clone()
    {
        // The clone shares the adapter and the ObjectRelation objects but gets its own
        // dictionaries, with the sync-id index rebuilt from the LpObjectId index values.
        return new ProjectTasksRelations(_clientProjectAdapter, _taskRelationsByLpTaskId.Values);
    }

    public List<ObjectRelation> GetTaskRelationsList()
    {
        return _taskRelationsByLpTaskId.Values.ToList();
    }

    public void Clear()
    {
        _taskRelationsByLpTaskId.Clear();
        _taskRelationsBySyncId.Clear();
    }

    /// <summary>Delete link between renrerio task and client task</summary>
    public void DeleteTaskRelation(ProjectTask clientTask)
    {
        // Finds the relation by a linear scan, matching ClientObjectUniqueId when the task has a
        // unique id and ClientObjectSyncId otherwise.
        var relations = clientTask.HasUniqueId
            ? _taskRelationsByLpTaskId.Values.FirstOrDefault(x =>
                x.ClientObjectUniqueId.Equals(clientTask.UniqueId))
            : _taskRelationsByLpTaskId.Values.FirstOrDefault(x =>
                x.ClientObjectSyncId.Equals(clientTask.MsProjectUniqueId));
        if (relations == null) return;
        var lpTaskId = relations.LpObjectId;
        if (_taskRelationsByLpTaskId.ContainsKey(lpTaskId))
            _taskRelationsByLpTaskId.Remove(lpTaskId);
        // The sync-id entry is removed by the task's MsProjectUniqueId, not by the found
        // relation's ClientObjectSyncId.
        if (_taskRelationsBySyncId.ContainsKey(clientTask.MsProjectUniqueId))
            _taskRelationsBySyncId.Remove(clientTask.MsProjectUniqueId);
    }

    /// <summary>Set link between renrerio and client task</summary>
    public void SetTaskRelation(ProjectTask clientTask, ProjectTask cyraliaTask)
    {
        var taskRelation = new ObjectRelation(clientTask, cyraliaTask);
        SetTaskRelation(taskRelation);
    }

    /// <summary>Set link between client and renrerio task</summary>
    public void SetTaskRelation(long lpTaskId, string syncId, string uniqueId)
    {
        var taskRelation = new ObjectRelation(lpTaskId, syncId, uniqueId);
        SetTaskRelation(taskRelation);
    }

    public void SetTaskRelation(ObjectRelation taskRelation)
    {
        // Both indexes are upserted independently: after (5, "A") then (5, "B"), the LpObjectId
        // map holds 5 mapped to the "B" relation, while the sync-id map holds "A" mapped to (5,
        // "A") as well as "B" mapped to (5, "B").
        if (_taskRelationsByLpTaskId.ContainsKey(taskRelation.LpObjectId))
            _taskRelationsByLpTaskId[taskRelation.LpObjectId] =
                taskRelation;
        else _taskRelationsByLpTaskId.Add(taskRelation.LpObjectId, taskRelation);
        if (_taskRelationsBySyncId.ContainsKey(taskRelation.ClientObjectSyncId))
            _taskRelationsBySyncId[taskRelation.ClientObjectSyncId] =
                taskRelation;
        else _taskRelationsBySyncId.Add(taskRelation.ClientObjectSyncId, taskRelation);
    }

    /// <summary>Try to found link to renrerio task by id sent to client</summary>
    public long? GetLpTaskId(string syncId)
    {
        // An unknown sync id leaves taskRelation null, so the result is null rather than an
        // exception.
        _taskRelationsBySyncId.TryGetValue(syncId, out var taskRelation);
        return taskRelation?.LpObjectId;
    }

    public bool HasRelation(long renreRioTaskId)
    {
        return _taskRelationsByLpTaskId.ContainsKey(renreRioTaskId);
    }

    /// <summary>Retrieve id of task sent with renrerio id</summary>
    public ObjectRelation GetClientTaskId(long renreRioTaskId)
    {
        // Throws KeyNotFoundException for an id without a relation; HasRelation can check first.
        return _taskRelationsByLpTaskId[renreRioTaskId];
    }
}
