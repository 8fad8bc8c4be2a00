/*
 * Sets the current project's BIM element id type from the origin format recorded for its linked
 * BIM object. The format name is parsed case-insensitively into ModelOriginFormat. AutodeskRevit
 * maps to RevitUniqueId, while Ifc and unrecognised names map to RevitExportId. Missing link
 * settings, a reference below 1, or a null format leave the id type unchanged. A reference whose
 * object cannot be built throws.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands.ClientProjectCommands
{
    public class GetModelOriginFormatCommand : BaseSyncOperation
    {
        private readonly ILpObjectBuilder _lpObjectBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;

        public GetModelOriginFormatCommand(ILpObjectBuilder lpObjectBuilder, IClientProjectAdapter clientProjectAdapter, IRenreRioBimAdapter renreRioBimAdapter)
        {
            _lpObjectBuilder = lpObjectBuilder;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            DisplayName = "Get model origin format command";
        }

        protected override void Start()
        {
            GetModelOriginFormat();
        }

        private void GetModelOriginFormat()
        {
            if (_clientProjectAdapter.CurrentProject.LinkSettings == null) return;
            var reference = _clientProjectAdapter.CurrentProject.LinkSettings.BimRef;

            if (reference == null || reference < 1) return;

            // The object is built here only to confirm that the referenced BIM object exists
            // before asking for its format.
            var lpObject = _lpObjectBuilder.BuildObject((long)reference);
            if (lpObject == null)
                throw new Exception($"Bim object is not exists. Id: {reference}");

            var originFormat = _renreRioBimAdapter.GetOriginFormat((long)reference);
            // A null format keeps whatever id type the project already had.
            if (originFormat == null)
                return;

            var modelOriginFormat = GetModelOriginFormatByName(originFormat);

            // An enum value not listed in these cases leaves the id type unchanged.
            switch (modelOriginFormat)
            {
                case ModelOriginFormat.Ifc:
                    _clientProjectAdapter.CurrentProject.BimElementIdType = BimElementIdType.RevitExportId;
                    break;
                case ModelOriginFormat.AutodeskRevit:
                    _clientProjectAdapter.CurrentProject.BimElementIdType = BimElementIdType.RevitUniqueId;
                    break;
                case ModelOriginFormat.Undefined:
                    _clientProjectAdapter.CurrentProject.BimElementIdType = BimElementIdType.RevitExportId;
                    break;
            }
        }

        private ModelOriginFormat GetModelOriginFormatByName(string originFormatName)
        {
            // Parsing ignores case, so "IFC" and "ifc" both give Ifc; a name that does not parse
            // becomes Undefined.
            return Enum.TryParse(originFormatName, true, out ModelOriginFormat modelOriginFormat)
                ? modelOriginFormat
                : ModelOriginFormat.Undefined;
        }
    }
}
