/*
 * Implements IClientBimAdapter for Excel with no model behind it. The file name and path come back
 * empty, linked model paths and selected ids are empty collections, and SelectElements ignores its
 * ids. The two properties are plain auto-properties, and this class never raises
 * CurrentSelectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model;

using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;

namespace RenreRio.Plugin.Excel.Adapters
{
    class ClientBimAdapter : IClientBimAdapter
    {
        public IBim CurrentBimModel { get; set; }

        public string SynchronizationIdKey { get; set; }

        public event EventHandler CurrentSelectionChanged;

        public string GetBimFileName()
        {
            return String.Empty;
        }

        public string GetBimFilePath()
        {
            return String.Empty;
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
