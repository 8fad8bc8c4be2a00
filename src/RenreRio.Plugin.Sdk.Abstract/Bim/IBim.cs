/*
 * BIM model tied to a building by LpBuildingId; ParentModel and LinkedModels link models into a
 * tree, and RootBimNode holds states and elements.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Bim
{
    public interface IBim : IBaseObject
    {
        long LpBuildingId { get; set; }

        string ModelPath { get; set; }

        string ExportFileName { get; set; }

        /// <summary>
        /// Read-only; implementations derive it, and callers cannot set it.
        /// </summary>
        string ModelFileNameWithoutExtension { get; }

        bool IsRoot { get; }

        bool HasSheets { get; set; }
        IBim ParentModel { get; set; }
        List<IBim> LinkedModels { get; set; }
        long RevitId { get; set; }
        string RevitUniqueId { get; set; }
        string RevitExportId { get; set; }
        IRootBimNode RootBimNode { get; set; }
    }

}
