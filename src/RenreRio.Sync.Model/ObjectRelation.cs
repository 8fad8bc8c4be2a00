namespace RenreRio.Sync.Model;

public class ObjectRelation
{
    /// <summary>RenreRio object id</summary>
    public long LpObjectId { get; }

    /// <summary>
    ///     Uniquie id of object sent to client
    /// </summary>
    public string ClientObjectSyncId { get; }

    /// <summary>
    ///     Unique id of object in client - used to identify object when retreiving.
    ///     This id is calculated on the client and sent back to the server.
    /// </summary>
    public string ClientObjectUniqueId { get; }

    /// <summary>
    /// For tasks the sync id is the MS Project unique id, which is kept apart from the client
    /// unique id.
    /// </summary>
    public ObjectRelation(ProjectTask clientTask, ProjectTask cyraliaTask)
    {
        LpObjectId = cyraliaTask.Id;
        ClientObjectSyncId = clientTask.MsProjectUniqueId;
        ClientObjectUniqueId = clientTask.UniqueId;
    }

    public ObjectRelation(BaseObject clientObject, BaseObject cyraliaObject)
    {
        LpObjectId = cyraliaObject.Id;
        // Falls back to the numeric Id as text when UniqueId is null; ClientObjectUniqueId then
        // stays null.
        ClientObjectSyncId = clientObject.UniqueId ?? clientObject.Id.ToString();
        ClientObjectUniqueId = clientObject.UniqueId;
    }

    public ObjectRelation(long lpObjectId, string clientTaskSyncId, string clientTaskUniqueId)
    {
        LpObjectId = lpObjectId;
        ClientObjectSyncId = clientTaskSyncId;
        ClientObjectUniqueId = clientTaskUniqueId;
    }
}
