/*
 * Records how one object differs between an origin and a target side, with a list of value-level
 * distinctions. Identifying data is copied from whichever side is present so that it survives
 * serialization.
 */
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RenreRio.Sync.Model
{
    [DataContract]
    [KnownType(typeof(EquipmentInstance))]
    [KnownType(typeof(EquipmentType))]
    [KnownType(typeof(Room))]
    [KnownType(typeof(Level))]
    public class ComparisonResult : IComparisonResult
    {
        /// <summary>
        /// Written as the enum member name in JSON rather than as a number.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public DistinctionType DistinctionType { get; set; }

        [DataMember]
        public List<IDistinction> Distinctions { get; set; }

        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string SyncId { get; set; }
        [DataMember]
        public long CyraliaId { get; set; }

        /// <summary>
        /// Origin and Target have no DataMember, so data-contract serialization leaves them out;
        /// SyncId, Name and CyraliaId keep what is needed from them.
        /// </summary>
        public IBaseObject Origin { get; set; }
        public IBaseObject Target { get; set; }

        public ComparisonResult(DistinctionType distinctionType, IBaseObject origin, IBaseObject target)
        {
            Origin = origin;
            Target = target;
            DistinctionType =  distinctionType;
            Distinctions = new List<IDistinction>();
            SyncId = Origin?.SyncId ?? Target?.SyncId;
            Name = Origin?.Name ?? Target?.Name;

            // The origin's id wins unless it is below 1. For example, origin 0 and target 42 gives
            // 42, and origin 7 and target 42 gives 7.
            if (Origin != null) CyraliaId = Origin.CyraliaObjectId;
            if (Target != null && CyraliaId < 1) CyraliaId = Target.CyraliaObjectId;
        }

        public override string ToString()
        {
            // A null Origin makes the comparison false. With origin 0 and no target, the chain
            // falls through to the origin's 0.
            var cyraliaId = Origin?.CyraliaObjectId > 0 ? Origin.CyraliaObjectId : Target?.CyraliaObjectId ?? Origin?.CyraliaObjectId ?? 0;

            return $"{Environment.NewLine}Distinction type: {DistinctionType}, " +
                $"SyncId: {Origin?.SyncId ?? Target?.SyncId}, Cyralia Id: {cyraliaId}," 
                + Environment.NewLine +
                string.Join(Environment.NewLine, Distinctions);
        }
    }
}
