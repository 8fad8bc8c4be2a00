/*
 * Wraps a delete request for a fixed list of objects as a sync operation. The constructor stores
 * the editor and the list, and Start passes the whole list to the editor's Delete in one call.
 */
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Adapters;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    internal class DeleteOperation : BaseSyncOperation
    {
        private readonly List<IBaseObject> _objects;
        private readonly ILpObjectsEditor _objectsEditor;

        public DeleteOperation(ILpObjectsEditor objectsEditor, List<IBaseObject> objects)
        {
            _objects = objects;
            _objectsEditor = objectsEditor;
            // The display name embeds _application's brand name. It is fixed here at construction.
            DisplayName = $"Delete {_application.Brand.Name} object";
        }

        protected override void Start()
        {
            _objectsEditor.Delete(_objects);
        }
    }
}
