/*
 * Describes a BIM model's root: element list, active version id, engine, readiness and error
 * flags, origin format, selection and default state; CreateDefault builds the starting instance.
 */
using System.Collections.Generic;

using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;

namespace RenreRio.Sync.Model.BimIntegration
{
    public class RootBimNode : IRootBimNode
    {
        /// <summary>
        /// Settable only inside this class, so a plain new RootBimNode() leaves it null.
        /// </summary>
        public List<IBimElement> BimElements { get; private set; }

        public long ActiveVersionCyraliaId { get; set; }

        public BimEngine BimEngine { get; set; }

        public bool HasErrors { get; set; }

        public bool IsReady { get; set; }

        public ModelOriginFormat ModelOriginFormat { get; set; }

        public string OuterId { get; set; }

        public List<string> SelectedElementsIds { get; set; }

        public IBimState DefaultBimState { get; set; }

        /// <summary>
        /// Uses -1 for no active version, an Undefined engine, Revit format, an empty BimState and
        /// an empty element list; OuterId and SelectedElementsIds stay null.
        /// </summary>
        public static IRootBimNode CreateDefault()
        {
            return new RootBimNode
            {
                ActiveVersionCyraliaId = -1,
                BimEngine = BimEngine.Undefined,
                HasErrors = false,
                IsReady = false,
                ModelOriginFormat = ModelOriginFormat.AutodeskRevit,
                DefaultBimState = new BimState(),
                BimElements = new List<IBimElement>()
            };
        }
    }
}
