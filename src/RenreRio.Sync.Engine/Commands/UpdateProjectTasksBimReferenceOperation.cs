/*
 * Writes the BIM reference value of a set of project tasks back through the objects editor in a
 * single batch edit. Start maps each distinct task to a one-element list holding its BimRef value,
 * then hands the whole map to Edit in one call.
 */
using System.Collections.Generic;
using System.Linq;
using RenreRio.Plugin.Sdk.Abstract;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;

namespace RenreRio.Sync.Engine.Commands
{
    public sealed class UpdateProjectTasksBimReferenceOperation : BaseSyncOperation
    {
        /// <summary>
        /// Only the reference is stored, so the sequence is enumerated when Start runs rather than
        /// when the operation is constructed.
        /// </summary>
        private readonly IEnumerable<ProjectTask> _projectTasks;
        private readonly LpMetadata _metadata;

        private readonly IProjectAdapter _projectAdapter;
        private readonly ILpObjectsEditor _lpObjectsEditor;
        
        public UpdateProjectTasksBimReferenceOperation(IProjectAdapter projectAdapter, ILpObjectsEditor lpObjectsEditor, IEnumerable<ProjectTask> projectTasks)
        {
            _projectAdapter = projectAdapter;
            _lpObjectsEditor = lpObjectsEditor;
            _projectTasks = projectTasks;
            // This metadata instance supplies the attribute key used to read each task's BimRef
            // value.
            _metadata = new LpMetadata();
            Name = "UpdateProjectTasksBimReferenceOperation";
            DisplayName = "Update project tasks Bim reference operation";
        }
        
        protected override void Start()
        {
            // Distinct is required because ToDictionary throws on a duplicate key, so tasks A, A,
            // B give two entries. An empty task list yields an empty map, which is still passed to
            // Edit.
            var dic = _projectTasks.Distinct().ToDictionary(x => (IBaseObject)x, y => new List<IValue>(){y.GetValue(_metadata.AttributesKnownIds.BimRef)});
            _lpObjectsEditor.Edit(dic);
        }
    }
}
