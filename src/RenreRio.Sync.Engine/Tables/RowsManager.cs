/*
 * Answers row queries over a client table using a dependency graph built once from the link map
 * passed to the constructor. The DependencyCollector supplies creation order, parents or
 * dependents as link ids. Each id is mapped back to a row through the table adapter, and ids with
 * no row are skipped silently.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Model.Tables;

namespace RenreRio.Sync.Engine.Tables
{
    public class RowsManager : IRowsManager
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IDictionary<string, IEnumerable<string>> _linksFromTable;
        private readonly DependencyCollector _dependencyCollector;

        public RowsManager(IClientTableAdapter clientTableAdapter, IDictionary<string, IEnumerable<string>> linksFromTable)
        {
            _clientTableAdapter = clientTableAdapter;
            _linksFromTable = linksFromTable;
            _dependencyCollector = new DependencyCollector();
            _dependencyCollector.BuildDependencies(_linksFromTable);
        }

        public IEnumerable<IRow> GetRowsQueue()
        {
            // This is a deferred query, so the adapter's selected rows are read again each time it
            // is enumerated below.
            var selectedRows = _clientTableAdapter.GetSelectedRows().Select(r => r.LinkId);
            var queue = _dependencyCollector.GetObjectCreationQueue(selectedRows, false);
            foreach (var id in queue)
            {
                var row = _clientTableAdapter.GetRowByLinkId(id);
                if (row == null)
                    continue;
                // Every queued row may be created. Edit permission goes only to selected rows, or
                // to all rows when nothing is selected, and it then follows the sheet's
                // CanEditRenreRioObject setting.
                row.CanCreate = true;
                if (selectedRows.Contains(row.LinkId) || !selectedRows.Any())
                    row.CanEdit = row.Worksheet.TableConfiguration.CanEditRenreRioObject;
                // This is a lazy iterator, so rows are flagged only as the caller enumerates them.
                yield return row;
            }
        }

        public IEnumerable<IRow> GetParentsRowsByRow(IRow row)
        {
            // A row without a link id has no place in the graph and has no related rows.
            if (row.LinkId == null)
                return Enumerable.Empty<IRow>();
            var rows = new List<IRow>();
            var parents = _dependencyCollector.GetParentsObjectsById(row.LinkId);
            foreach (var parent in parents)
            {
                var parentRow = _clientTableAdapter.GetRowByLinkId(parent);
                if (parentRow != null)
                    rows.Add(parentRow);
            }
            return rows;
        }

        public IEnumerable<IRow> GetDependedOnRowsByRow(IRow row)
        {
            // Rows without a link id have no dependents to look up.
            if (row.LinkId == null)
                return Enumerable.Empty<IRow>();
            var rows = new List<IRow>();
            var dependentRows = _dependencyCollector.GetDependedOnRowsByRow(row.LinkId);
            foreach (var dependentLink in dependentRows)
            {
                var dependentRow = _clientTableAdapter.GetRowByLinkId(dependentLink);
                if (dependentRow != null)
                    rows.Add(dependentRow);
            }
            return rows;
        }
    }
}
