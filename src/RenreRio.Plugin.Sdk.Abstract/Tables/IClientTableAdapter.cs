/*
 * Adapter over a host spreadsheet: finds worksheets (all, with or without links, active, by name),
 * resolves rows by link id, lists links and selected rows, shows messages and exposes a settable
 * rows manager.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    /// <summary>
    /// Адаптер листа в зависимости от приложения (Excel, OpenOffice и т.п.)
    /// </summary>
    public interface IClientTableAdapter
    {
        string LinkIdPrefix { get; }
        List<IBaseObject> ClientObjectsToUpdate { get; }

        IEnumerable<IWorksheet> GetAllWorksheets();
        IEnumerable<IWorksheet> GetWorksheetsWithLinks();

        IEnumerable<IWorksheet> GetWorksheetsWithoutLinks();

        IWorksheet GetActiveWorksheet();

        void DisplayMessage(string message);

        IWorksheet GetWorksheetByName(string worksheetName);

        IRow GetRowByLinkId(string id);

        /// <summary>
        /// Clears the adapter's table caches; each IWorksheet also has its own ClearCache.
        /// </summary>
        void ClearCacheTables();

        IRowsManager RowsManager { get; set; }

        IEnumerable<string> GetAllLinks();

        IEnumerable<IRow> GetSelectedRows();
    }
}
