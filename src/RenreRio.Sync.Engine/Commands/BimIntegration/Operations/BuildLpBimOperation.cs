/*
 * Reads the BIM reference from the current project's link settings and passes it to the platform
 * BIM builder's Build. Linked models and the root node are not loaded here. The operation is
 * marked to be retried on error.
 */
using System;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands.BimIntegration.Operations
{
    public class BuildLpBimOperation : BaseSyncOperation
    {
        private readonly ILpBimBuilder _bimBuilder;
        private readonly IClientProjectAdapter _clientProjectAdapter;

        public BuildLpBimOperation(ILpBimBuilder bimBuilder, IClientProjectAdapter clientProjectAdapter)
        {
            _bimBuilder = bimBuilder;
            _clientProjectAdapter = clientProjectAdapter;
            TryToRepeatOnError = true;
            // _application comes from the base operation; its brand name is part of the display
            // text.
            DisplayName = "Build " + _application.Brand.Name + " BIM object";
        }

        protected override void Start()
        {
            var reference = _clientProjectAdapter.CurrentProject.LinkSettings.BimRef;

            // A missing reference or one below 1 stops the operation; for example, a BimRef of 0
            // gives the message "BIM object identifier is not valid: 0".
            if (reference == null || reference < 1)
                throw new ArgumentException($"BIM object identifier is not valid: {reference}");

            _bimBuilder.Build((long)reference);
        }
    }
}
