/*
 * Builds the lists of sync operations for exporting table rows. GetOperationsQueue takes each row
 * in the rows manager's order and wraps it in a creation command that carries the row's parent
 * rows and depended-on rows. It reports progress for each row. It first clears
 * ClientObjectsToUpdate, which RenreRioObjectFromTableCreator.Create refills with existing
 * editable objects, so GetEditRenreRioObjectsOperationsQueue yields update operations only after
 * those creation commands have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Loggers;
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Engine.Commands.Tables;
using RenreRio.Sync.Engine.Commands.Tables.Operations;
using RenreRio.Sync.Engine.Commands.Tables.Operations.Args;

namespace RenreRio.Sync.Engine.Tables
{
    public class ExportToRenreRioFromTableQueueBuilder : IExportToRenreRioFromTableQueueBuilder
    {
        private readonly IClientTableAdapter _clientTableAdapter;
        private readonly IExportProgressLogger _exportProgressLogger;
        private readonly IRenreRioObjectFromTableCreator _renreRioObjectFromExcelCreator;
        private readonly Commands.ISyncOperationFactory _operationFactory;

        public ExportToRenreRioFromTableQueueBuilder(IClientTableAdapter clientTableAdapter,
            IExportProgressLogger exportProgressLogger, IRenreRioObjectFromTableCreator renreRioObjectFromExcelCreator,
            Commands.ISyncOperationFactory operationFactory)
        {
            _clientTableAdapter = clientTableAdapter;
            _exportProgressLogger = exportProgressLogger;
            _renreRioObjectFromExcelCreator = renreRioObjectFromExcelCreator;
            _operationFactory = operationFactory;
        }

        public IEnumerable<ISyncOperation> GetOperationsQueue()
        {
            var operations = new List<ISyncOperation>();
            var rowsQueue = _clientTableAdapter.RowsManager.GetRowsQueue();

            // Emptied before any creation command runs, so the list ends up holding only objects
            // added during this run.
            _clientTableAdapter.ClientObjectsToUpdate?.Clear();

            var rowsCount = rowsQueue.Count();
            var count = 1;
            var name = "Load data from table";

            foreach (var row in rowsQueue)
            {
                // A row whose sheet lacks the id column or the type-name column aborts the whole
                // build with an exception, and no operations are returned. The creator later reads
                // both indices through .Value.
                if (!row.Worksheet.TableConfiguration.IndexColumnRenreRioObjectId.HasValue)
                    throw new Exception("Column with id not found");

                if (!row.Worksheet.TableConfiguration.TypeNameIndexColumn.HasValue)
                    throw new Exception("Column type name not found");

                var parentsRows = _clientTableAdapter.RowsManager.GetParentsRowsByRow(row);
                var dependedOnRows = _clientTableAdapter.RowsManager.GetDependedOnRowsByRow(row);
                operations.Add(new RenreRioObjectFromTableCreatorCommand(_renreRioObjectFromExcelCreator,
                    row, parentsRows, dependedOnRows));

                _exportProgressLogger.ProgressBarLogger(count, rowsCount, name);
                count++;
            }

            _exportProgressLogger.Message("Data is loaded!");

            return operations;
        }

        /// <summary>
        /// Splits ClientObjectsToUpdate into pages of EditObjectsPageSize, builds one
        /// UpdateFromTableOperation per page and stops at the first empty page. With 250 objects
        /// and a page size of 100 this gives pages of 100, 100 and 50; a page size of 0 gives no
        /// operations. A null or empty list, or one whose first item is null, returns an empty
        /// list.
        /// </summary>
        public IEnumerable<ISyncOperation> GetEditRenreRioObjectsOperationsQueue()
        {
            var operations = new List<ISyncOperation>();
            if (_clientTableAdapter.ClientObjectsToUpdate?.FirstOrDefault() == null) return operations;

            var pageSize = RenreRio.Sync.Adapters.Settings.Default.EditObjectsPageSize;
            var pageCount = 0;
            while (true)
            {
                var objectsToUpdate = _clientTableAdapter.ClientObjectsToUpdate
                    .Skip(pageCount * pageSize).Take(pageSize).ToList();
                if (!objectsToUpdate.Any()) break;
                pageCount++;

                operations.Add(_operationFactory.GetOperation<UpdateFromTableOperation>(
                    new UpdateFromTableOperationArgs(objectsToUpdate)));
            }

            return operations;
        }
    }
}
