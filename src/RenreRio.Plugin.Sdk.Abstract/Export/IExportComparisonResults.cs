/*
 * Contract that writes a list of comparison results to a file.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Comparison;

namespace RenreRio.Plugin.Sdk.Abstract.Export
{
    public interface IExportComparisonResults
    {
        void SaveFile(List<IComparisonResult> data);
    }
}
