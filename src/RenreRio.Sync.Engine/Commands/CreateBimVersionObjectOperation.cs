/*
 * Creates a BIM version object on the workplace from the BIM reference and project file id held in
 * the link settings. If creation throws, the file with that id is removed from the workplace and
 * the exception is rethrown. A failed version therefore does not leave the file behind. On success
 * the operation waits ten seconds before finishing.
 */
using System;
using System.Threading;
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class CreateBimVersionObjectOperation : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn &&
                                            _clientProjectAdapter?.CurrentProject?.LinkSettings?.BimRef > 0;
        public CreateBimVersionObjectOperation(IRenreRioWorkplaceAdapter workplaceAdapter,
            IClientProjectAdapter clientProjectAdapter, IRenreRioBimAdapter renreRioBimAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;

            DisplayName = "Create Bim version object on workplace";
        }

        protected override void Start()
        {
            var bimId = _clientProjectAdapter.CurrentProject.LinkSettings.BimRef;
            // Repeats the availability rule as a hard precondition: a null BimRef, or a value of 0
            // or less, throws ArgumentException before any workplace call.
            if (bimId == null || bimId.Value < 1) throw new ArgumentException($"Incorrect BIM identifier value in link settings: {bimId}");
            long newFileId = _clientProjectAdapter.CurrentProject.LinkSettings.ProjectFileId;
            try
            {                
                _renreRioBimAdapter.CreateBimVersionObject(bimId.Value, newFileId);
                // Blocks the current thread for 10000 ms after the version object is created; the
                // wait sits inside the try, so an exception from it also triggers the file
                // removal.
                Thread.Sleep(10000);
            }
            catch
            {
                // Cleanup uses the same file id that was passed to CreateBimVersionObject; the
                // bare throw keeps the original exception and its stack trace.
                _workplaceAdapter.RemoveFile(newFileId);
                throw;
            }
            
        }

    }
}
