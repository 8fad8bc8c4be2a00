/*
 * Stands in as the BIM client for the Excel plugin without any model behind it. The file name and
 * path come back as empty strings, linked model paths and selected ids come back as empty
 * collections, and SelectElements does nothing with the ids passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Sync.Model.Adapters;

namespace SyreRix.Plugin.Excel.Adapters
{
    internal class ClientBimAdapter : IClientBimAdapter
    {
        public IBim CurrentBimModel { get; set; }
        public string SynchronizationIdKey { get; set; }
        public event EventHandler CurrentSelectionChanged;

        public string GetBimFileName()
        {
            return string.Empty;
        }

        public string GetBimFilePath()
        {
            return string.Empty;
        }
        
        public List<string> GetBimLinkedModelPaths()
        {
            return new List<string>();
        }

        public IEnumerable<long> GetIdsSelectedElements()
        {
            return Enumerable.Empty<long>();
        }

        public void SelectElements(IEnumerable<long> ids)
        {
          
        }
    }
}
