/*
 * Immutable argument set for a BIM bindings update: a BIM id, an object id, the element ids, and
 * the kind of id those strings hold.
 */
using System.Collections.Generic;
using RenreRio.Sync.Model;

namespace RenreRio.Sync.Engine.Commands.BimIntegration.Operations.Args
{
    public class UpdateBimBindingsOperationArgs : RenreRio.Plugin.Sdk.Abstract.Commands.IOperationArgs
    {
        public long CyraliaObjectId { get; }
        public long BimId { get; }
        public IEnumerable<string> BimElementIds { get; }
        public BimElementIdType BimElementIdType { get; }

        /// <summary>
        /// Takes bimId before cyraliaObjectId, the reverse of the property order; both are long, so
        /// swapped arguments still compile.
        /// </summary>
        public UpdateBimBindingsOperationArgs(long bimId, long cyraliaObjectId, 
            IEnumerable<string> bimElementIds, 
            BimElementIdType bimElementIdType)
        {
            CyraliaObjectId = cyraliaObjectId;
            BimId = bimId;
            BimElementIds = bimElementIds;
            BimElementIdType = bimElementIdType;
        }
    }
}
