/*
 * Root node of a model: engine, source format, readiness and error flags, selected element ids,
 * the fallback DefaultBimState and the element list.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Sync.Model.BimIntegration;

namespace RenreRio.Plugin.Sdk.Abstract.Bim
{
    public interface IRootBimNode
    {
        long ActiveVersionCyraliaId { get; set; }
        BimEngine BimEngine { get; set; }
        bool HasErrors { get; set; }
        bool IsReady { get; set; }
        ModelOriginFormat ModelOriginFormat { get; set; }
        string OuterId { get; set; }

        List<string> SelectedElementsIds { get; set; }
        IBimState DefaultBimState { get; set; }
        /// <summary>
        /// No setter, so callers can edit the list's contents but cannot replace the list.
        /// </summary>
        List<IBimElement> BimElements { get; }
    }
}
