/*
 * Extends the project contract for the client side. Settings are read as IValue entries but saved
 * as strings, and task relations are read as a list but saved keyed by a long task id. It also
 * covers project loading and link, readiness and pending-task flags.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Model.Adapters
{
    public interface IClientProjectAdapter : IProjectAdapter, IClientAdapter
    {
        IDictionary<string, IValue> GetSettingsDict();
        void SaveSettingsDict(IDictionary<string, string> settingsDict); 

        List<ObjectRelation> GetTaskRelations();
        void SaveTaskRelations(Dictionary<long, ObjectRelation> taskRelationsByLpTaskId);
        Project LoadProject();
        LinkState WorkplaceLinkState { get; set; }
        ClientProjectState ClientProjectState { get; }
        bool HasTasksToSynchronize { get; set; }
    }
}
