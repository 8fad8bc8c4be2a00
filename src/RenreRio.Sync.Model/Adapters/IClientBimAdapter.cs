/*
 * Declares the client BIM host contract: the open model's file name, path and linked model paths,
 * reading or setting the selection by long element ids, and a selection-change event.
 */
#region

using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Bim;

#endregion

namespace RenreRio.Sync.Model.Adapters
{
    public interface IClientBimAdapter : IClientAdapter
    {
        string GetBimFileName();
        string GetBimFilePath();
        List<string> GetBimLinkedModelPaths();
        IEnumerable<long> GetIdsSelectedElements();
        void SelectElements(IEnumerable<long> ids);
        IBim CurrentBimModel { get; set; }
        event EventHandler CurrentSelectionChanged;
        string SynchronizationIdKey { get; set; }
    }
}
