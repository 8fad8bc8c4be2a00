/*
 * Applies a batch of comparison results to remote objects through the editor, after first
 * recording them as an info message. It is marked for repetition on error.
 */
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using System;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    internal class UpdateOperation : BaseSyncOperation
    {
        private readonly ILpObjectsEditor _objectsEditor;
        private readonly List<IComparisonResult> _comparisonResults;

        public UpdateOperation(ILpObjectsEditor objectsEditor, List<IComparisonResult> comparisonResults)
        {
            _objectsEditor = objectsEditor;
            _comparisonResults = comparisonResults;
            DisplayName = $"Update {_application.Brand.Name} objects";
            // Among the operations here, only this one sets TryToRepeatOnError.
            TryToRepeatOnError = true;
        }
        
        protected override void Start()
        {
            // Each result's string form is joined with newlines and recorded before EditObjects is
            // called. The list is logged even if the edit throws.
            Messages.Add(new SyncMessage(DisplayName, string.Join(Environment.NewLine, _comparisonResults), SyncMessageLevel.Info));
            _objectsEditor.EditObjects(_comparisonResults);
        }
    }
}
