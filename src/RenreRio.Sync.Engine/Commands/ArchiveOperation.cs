/*
 * Wraps an archive request for a fixed list of objects as a sync operation. The constructor stores
 * the editor and the list, and Start passes the whole list to the editor's Archive in one call.
 */
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Sync.Adapters;
using System.Collections.Generic;

namespace RenreRio.Sync.Engine.Commands
{
    public class ArchiveOperation : BaseSyncOperation
    {
        private readonly List<IBaseObject> _objects;
        private readonly ILpObjectsEditor _objectsEditor;

        public ArchiveOperation(ILpObjectsEditor objectsEditor, List<IBaseObject> objects)
        {
            _objects = objects;
            _objectsEditor = objectsEditor;
            // The display name embeds _application's brand name. It is fixed here at construction.
            DisplayName = $"Archive {_application.Brand.Name} object";
        }

        protected override void Start()
        {
            _objectsEditor.Archive(_objects);
        }
    }
}
