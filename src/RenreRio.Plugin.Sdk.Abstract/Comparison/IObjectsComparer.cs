/*
 * Compares origin and target object sets, given as collections or as string-keyed dictionaries;
 * Compare returns void, so callers read ComparisonResults afterwards.
 */
using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Comparison
{
    public interface IObjectsComparer
    {
        void Compare(ICollection<IBaseObject> originObjects, ICollection<IBaseObject> targetObjects);
        void Compare(Dictionary<string, IBaseObject> originObjects, Dictionary<string, IBaseObject> targetObjects);

        List<IComparisonResult> ComparisonResults { get; }
    }
}
