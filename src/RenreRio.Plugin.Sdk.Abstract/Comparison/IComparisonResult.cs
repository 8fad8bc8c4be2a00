/*
 * One comparison result: origin and target objects, their per-value distinctions, an overall
 * DistinctionType, and the object's name, SyncId and CyraliaId.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Comparison
{
    public interface IComparisonResult
    {
        List<IDistinction> Distinctions { get; set; }
        DistinctionType DistinctionType { get; set; }

        string Name { get; set; }

        string SyncId { get; set; }
        long CyraliaId { get; set; }

        IBaseObject Origin { get; set; }

        IBaseObject Target { get; set; }
    }

}
