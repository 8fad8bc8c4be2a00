/*
 * Sync command that, when started, sets the shared EditObjectsDelay setting to zero. It then
 * appends the builder's edit-objects operations to its own SyncOperations list. It is queued by
 * the table queue-creation command after the main export operations.
 */
using RenreRio.Plugin.Sdk.Abstract.Tables;
using RenreRio.Sync.Adapters;
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Engine.Commands.Tables
{
    public class BuildEditLpObjectsQueueFromTableCommand : BaseSyncOperation
    {
        private readonly IExportToRenreRioFromTableQueueBuilder _operationsBuilder;
        
        public BuildEditLpObjectsQueueFromTableCommand(IExportToRenreRioFromTableQueueBuilder operationsBuilder)
        {
            _operationsBuilder = operationsBuilder;
            DisplayName = "Build edit RenreRio objects from table commands queue";
        }

        protected override void Start()
        {
            Settings.Default.EditObjectsDelay = 0;
            SyncOperations.AddRange(_operationsBuilder.GetEditRenreRioObjectsOperationsQueue());
        }
    }
}
