/*
 * Holds one BIM element record: platform object id, own and parent external ids, unique id,
 * instance flag, state id and numeric properties.
 */
namespace RenreRio.Sync.Model.BimIntegration
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;

    [DebuggerDisplay("ObjectId:{ObjectId}; ExternalId:{ExternalId}; ParentExternalId:{ParentExternalId}")]
    public class BimElement : IBimElement
    {
        public long ObjectId { get; set; }

        public string ParentExternalId { get; set; }

        public string ExternalId { get; set; }

        public string UniqueId { get; set; }

        public bool IsInstance { get; set; }

        public long StateId { get; set; }

        /// <summary>
        /// Values are nullable, and the dictionary itself stays null until assigned.
        /// </summary>
        public Dictionary<string, double?> Properties { get; set; }

        public Guid ParentEntityId { get; set; }
    }
}
