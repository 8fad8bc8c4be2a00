/*
 * Exports the current client project as a JSON file. Start runs WriteJsonToFile, which stops with
 * an error message when there is no project. It shows a save dialog only when no file name was
 * given, then hands the project and the path to JsonHelper.
 */
using System.Windows.Forms;
using RenreRio.Sync.Adapters;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public class ClientProjectToJsonCommand : BaseSyncOperation
    {
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private string _fileName;

        /// <summary>
        /// Availability uses the same null check that WriteJsonToFile repeats when it runs.
        /// </summary>
        public override bool IsAvailable => _clientProjectAdapter.CurrentProject != null;

        public ClientProjectToJsonCommand(IClientProjectAdapter clientProjectAdapter, string fileName = "")
        {
            _clientProjectAdapter = clientProjectAdapter;
            _fileName = fileName;
            Name = "ClientProjectToJsonCommand";
            DisplayName = "Export client project to JSON file";
        }

        protected override void Start()
        {
            WriteJsonToFile();
        }

        private void WriteJsonToFile()
        {
            var project = _clientProjectAdapter.CurrentProject;
            if (project == null)
            {
                Messages.Add(new SyncMessage("Client project is empty", string.Empty, SyncMessageLevel.Error));
                return;
            }

            if (string.IsNullOrWhiteSpace(_fileName))
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Json text files | *.json",
                    Title = "Save client project"
                };

                // Any dialog result other than Cancel goes on to the export.
                if (saveFileDialog.ShowDialog() == DialogResult.Cancel)
                {
                    Messages.Add(new SyncMessage("Cancelled by user", "", SyncMessageLevel.Info));
                    return;
                }

                // The chosen path is kept in the field, so a later run of this same instance
                // writes to it without showing the dialog again.
                _fileName = saveFileDialog.FileName;
            }

            var jsonHelper = new JsonHelper();
            jsonHelper.Serialize(project, _fileName);
        }
    }
}
