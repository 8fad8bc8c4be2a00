/*
 * Uploads one project file to the workplace and stores the returned file id in the current
 * project's link settings. Start resets the id, validates the path, then uploads. An upload
 * failure adds an error message, marks the operation Cancelled and rethrows. A file under the
 * system temp folder is deleted after the upload attempt, whether it succeeded or failed.
 */
using RenreRio.Sync.Engine.Commands.WorkplaceCommands.Args;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System;
using System.IO;
using System.Text;

namespace RenreRio.Sync.Engine.Commands
{
    public class UploadFileCommand : BaseSyncOperation
    {
        #region Поля и Свойства

        /// <summary>
        /// Reset to 0 at every Start, so a run whose upload throws leaves 0 rather than an earlier
        /// id.
        /// </summary>
        private long _fileId;
        private readonly string _path;
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;

        public override bool IsAvailable => _workplaceAdapter.IsSignedIn && _clientProjectAdapter.CurrentProject != null;

        #endregion

        #region Конструктор

        public UploadFileCommand(IRenreRioWorkplaceAdapter workplaceAdapter, IClientProjectAdapter clientProjectAdapter, UploadFileCommandArgs args)
        {
            _workplaceAdapter = workplaceAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _path = args.Path;
            DisplayName = "Upload file to workplace";
        }

        #endregion

        protected override void Start()
        {
            _fileId = 0;

            // Validation happens before Upload's try block. A bad path throws without adding the
            // error message, without setting Cancelled, and without the temp-file cleanup.
            ValidatePath();
            Upload();
        }

        private void Upload()
        {
            try
            {
                // Blocks on the asynchronous upload. ConfigureAwait(false) lets the continuation
                // avoid the captured context, which a blocking wait on that context could
                // otherwise deadlock.
                _fileId = _workplaceAdapter.UploadFile(_path).ConfigureAwait(false).GetAwaiter().GetResult();
                // The id is stored only after the upload has returned, so a failed upload leaves
                // the link settings unchanged.
                _clientProjectAdapter.CurrentProject.LinkSettings.SetProjectFileId(_fileId);
            }
            catch (Exception ex)
            {
                var sb = new StringBuilder().AppendLine($"File path: {_path}").AppendLine($"{ex}");
                Messages.Add(new SyncMessage("Could not upload file", sb.ToString(), Plugin.Sdk.Abstract.SyncMessageLevel.Error));
                State = Plugin.Sdk.Abstract.Commands.SyncOperationState.Cancelled;
                throw;
            }
            finally
            {
                // A plain prefix test against Path.GetTempPath decides deletion. Only files under
                // the temp directory are removed, and files elsewhere are left in place.
                if (_path.StartsWith(Path.GetTempPath()))
                    File.Delete(_path);
            }
        }

        private void ValidatePath()
        {
            // Whitespace-only paths are rejected, as well as null and empty ones.
            if (string.IsNullOrWhiteSpace(_path))
                throw new ArgumentException("Client project path is null or empty");

            if (!File.Exists(_path))
                throw new FileNotFoundException("Client project file is not found");
        }
    }
}
