/*
 * Carries the list of objects to update from a table into an operation; the list reference is
 * stored as given.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Sync.Engine.Commands.Tables.Operations.Args
{
    public class UpdateFromTableOperationArgs : IOperationArgs
    {
        public List<IBaseObject> ObjectsToUpdate { get; }

        public UpdateFromTableOperationArgs(List<IBaseObject> objectsToUpdate)
        {
            ObjectsToUpdate = objectsToUpdate;
        }
    }
}
