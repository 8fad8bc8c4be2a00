/*
 * Saves the client project's current link settings in one call.
 */
using RenreRio.Plugin.Sdk.Abstract.Commands;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    internal class SaveTaskRelationsInClientProjectOperation : BaseSyncOperation
    {
        private IClientProjectAdapter _clientProjectAdapter;

        /// <summary>
        /// Available only when a client project is loaded and its link settings carry a positive
        /// project id. A project with an id of zero or below is never saved here.
        /// </summary>
        public override bool IsAvailable => _clientProjectAdapter.CurrentProject != null &&
                                            _clientProjectAdapter.CurrentProject.LinkSettings.ProjectId > 0;

        public SaveTaskRelationsInClientProjectOperation(IClientProjectAdapter clientProjectAdapter)
        {
            _clientProjectAdapter = clientProjectAdapter;
            Name = "SaveTaskRelationsInClientProjectOperation";
            DisplayName = "Save Task Relations In Client Project Operation";
        }

        protected override void Start()
        {
            _clientProjectAdapter.CurrentProject.LinkSettings.Save();
        }
    }
}
