using System;
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Engine.Commands.Tables.Operations.Args;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using RenreRio.Sync.Model.Extensions;

namespace RenreRio.Sync.Engine.Commands.Tables.Operations
{
    /// <summary>
    /// Compares table objects with their current server copies by object id, and sends any
    /// differences to the editor.
    /// </summary>
    internal class UpdateFromTableOperation : BaseSyncOperation
    {
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly ILpObjectsEditor _lpObjectsEditor;
        private readonly IObjectsComparer _objectsComparer;
        private readonly UpdateFromTableOperationArgs _args;

        public UpdateFromTableOperation(IRenreRioWorkplaceAdapter workplaceAdapter, 
            ILpObjectsEditor lpObjectsEditor, 
            IObjectsComparer objectsComparer,
            UpdateFromTableOperationArgs args)
        {
            _workplaceAdapter = workplaceAdapter;
            _lpObjectsEditor = lpObjectsEditor;
            _objectsComparer = objectsComparer;
            _args = args;
            DisplayName = $"Update {_application.Brand.Name} objects from table";
            TryToRepeatOnError = true;
        }

        protected override void Start()
        {
            // Nothing runs when the list is null, empty or its first entry is null.
            if (_args.ObjectsToUpdate?.FirstOrDefault() == null)
                return;

            var objectsFrom = new Dictionary<string, IBaseObject>();
            var objectsTo = new Dictionary<string, IBaseObject>();

            foreach (var objectToUpdate in _args.ObjectsToUpdate)
            {
                if (objectToUpdate == null)
                    continue;

                // Rows with an object id below 1 have no server object to compare against, so they
                // are skipped quietly.
                if (objectToUpdate.CyraliaObjectId < 1)
                {
                    continue;
                }


                // A builder is chosen for each object from its template's object type.
                var objectBuilder = LpObjectBuilder.CreateBuilder(_workplaceAdapter, objectToUpdate.Template.ObjectType.Id);
                IBaseObject lpObject = null;

                try
                {
                    lpObject = objectBuilder.BuildObject(objectToUpdate.CyraliaObjectId);
                }
                catch (Exception ex)
                {
                    // A failed load is reported as an error and only skips this object. The others
                    // are still compared.
                    var innerExceptions = ex.GetInnerExceptions();
                    var exceptionMessage = $"{Environment.NewLine}{innerExceptions}" +
                                           $"{Environment.NewLine} Object id: {objectToUpdate.CyraliaObjectId}; name: {objectToUpdate.Name}";

                    Messages.Add(new SyncMessage("Object is not found", exceptionMessage, SyncMessageLevel.Error));
                    continue;
                }

                // Both maps use the same id string as their key, so the comparer pairs each table
                // object with its server copy. A repeated id overwrites the earlier entry.
                objectsFrom[objectToUpdate.CyraliaObjectId.ToString()] = objectToUpdate;
                objectsTo[lpObject.CyraliaObjectId.ToString()] = lpObject;
            }

            _objectsComparer.Compare(objectsFrom, objectsTo);
            
            string messageText;
            if (_objectsComparer.ComparisonResults.Any())
            {
                _lpObjectsEditor.EditObjects(_objectsComparer.ComparisonResults);
                messageText = string.Join(Environment.NewLine, _objectsComparer.ComparisonResults);
            }
            else
            {
                // Lists every id passed in, including skipped ones. A null entry becomes an empty
                // line.
                messageText = $"Objects with RenreRio id are equal: {Environment.NewLine}{string.Join(Environment.NewLine, _args.ObjectsToUpdate.Select(x => x?.CyraliaObjectId))}";
            }

            Messages.Add(new SyncMessage(DisplayName, messageText,
                SyncMessageLevel.Info));
        }
    }
}
