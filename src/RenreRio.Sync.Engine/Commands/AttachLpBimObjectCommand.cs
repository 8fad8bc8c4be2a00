/*
 * Links the current client project to a BIM object the user picks. The BIM adapter supplies the
 * selected identifier, an LpObjectBuilder builds the object through the workplace adapter, and the
 * object's name and identifier are written into the project's link settings and saved. The command
 * runs through the base Execute, which checks IsAvailable before calling Start.
 */
using System;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class AttachLpBimObjectCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly IRenreRioWorkplaceAdapter _renreRioWorkplaceAdapter;

        /// <summary>
        /// Requires a signed-in workplace and a current project that already has link settings,
        /// because Start dereferences LinkSettings without checking again.
        /// </summary>
        public override bool IsAvailable => _renreRioWorkplaceAdapter.IsSignedIn && _clientProjectAdapter.CurrentProject?.LinkSettings != null;

        public AttachLpBimObjectCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter, IRenreRioBimAdapter renreRioBimAdapter)
        {
            _renreRioWorkplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            DisplayName = $"Attach {_application.Brand.Name} BIM object command";
        }

		protected override void Start()
		{
			var bimId = _renreRioBimAdapter.SelectBimObject();
			// Identifiers below 1, such as 0 or -1, are rejected. The exception is caught by
			// Execute, which sets the state to Failed.
			if (bimId < 1)
				throw new ArgumentException($"Incorrect {_application.Brand.Name} object's identifier: {bimId}");
			var lpBuilder = new LpObjectBuilder(_renreRioWorkplaceAdapter, _lpMetadata.BuildingFields.BimCategoryName, _lpMetadata.BuildingFields.BimTypeName);
			var bimObj = lpBuilder.BuildObject<Bim>(bimId);
			if (bimObj == null)
				throw new ArgumentException($"Incorrect {_application.Brand.Name} object's build: {bimId}");

			// Both the name and the reference are set before Save, so one Save persists the pair.
			_clientProjectAdapter.CurrentProject.LinkSettings.SetBimName(bimObj.Name);
			_clientProjectAdapter.CurrentProject.LinkSettings.SetBimReference(bimId);
			_clientProjectAdapter.CurrentProject.LinkSettings.Save();
		}
    }
}
