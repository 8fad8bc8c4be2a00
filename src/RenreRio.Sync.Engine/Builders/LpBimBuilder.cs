/*
 * Loads the platform-side BIM object for a given object id, then adds more data to it in separate
 * steps that each return the builder so calls can be chained. Build loads the object and places it
 * on the platform BIM adapter. It also writes its id onto the client adapter's model and stores it
 * as the project's BIM reference when none is set yet. LoadLinkedModels and LoadRootBimNode use
 * the Bim that Build produced and do nothing while it is missing or has no positive object id, so
 * Build must come first.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Builders;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Sync.Adapters;
using RenreRio.Sync.Model;
using RenreRio.Sync.Model.Adapters;
using System.Linq;

namespace RenreRio.Sync.Engine.Builders
{
    public class LpBimBuilder : ILpBimBuilder
    {
        /// <summary>
        /// Stays null until Build is called with an id of at least 1, and keeps its previous value
        /// when Build returns early.
        /// </summary>
        public IBim Bim { get; private set; }

        private readonly ICyraliaObjectTemplateBuilder _cyraliaObjectTemplateBuilder;
        private readonly IRenreRioWorkplaceAdapter _workplaceAdapter;
        private readonly IRenreRioBimAdapter _renreRioBimAdapter;
        private readonly IClientProjectAdapter _clientProjectAdapter;
        private readonly IClientBimAdapter _clientBimAdapter;
        /// <summary>
        /// Metadata instances created per builder; they supply the category and type names and the
        /// known attribute ids used by every step below.
        /// </summary>
        private readonly LpMetadata _lpMetadata;
        private readonly LpMetadata.LpMetadataAttributesKnownIds _knownIds;

        public LpBimBuilder(
            ICyraliaObjectTemplateBuilder cyraliaObjectTemplateBuilder,
            IRenreRioWorkplaceAdapter workplaceAdapter,
            IRenreRioBimAdapter renreRioBimAdapter,
            IClientProjectAdapter clientProjectAdapter,
            IClientBimAdapter clientBimAdapter)
        {
            _workplaceAdapter = workplaceAdapter;
            _renreRioBimAdapter = renreRioBimAdapter;
            _clientProjectAdapter = clientProjectAdapter;
            _clientBimAdapter = clientBimAdapter;
            _cyraliaObjectTemplateBuilder = cyraliaObjectTemplateBuilder;
            _lpMetadata = new LpMetadata();
            _knownIds = new LpMetadata.LpMetadataAttributesKnownIds();
        }

        public IBimBuilder Build(long cyraliaObjectId)
        {
            // Ids of zero or less leave Bim and both adapters untouched.
            if (cyraliaObjectId < 1)
                return this;

            var objectBuilder = new LpObjectBuilder(_workplaceAdapter,
                _lpMetadata.BuildingFields.BimCategoryName,
                _lpMetadata.BuildingFields.BimTypeName);

            Bim = objectBuilder.BuildObject<Sync.Model.Bim>(cyraliaObjectId);

            // The loaded model is published to the platform adapter before the link settings are
            // checked, so later operations reading CurrentBimModel see it even if no reference is
            // written.
            _renreRioBimAdapter.CurrentBimModel = Bim;
            _clientBimAdapter.CurrentBimModel?.SetCyraliaObjectId(Bim.Id);

            // An existing positive BimRef is not overwritten; the reference and name are only
            // written when BimRef compares below 1.
            if (Bim.CyraliaObjectId > 0 && _clientProjectAdapter.CurrentProject.LinkSettings.BimRef < 1)
            {
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBimReference(Bim.CyraliaObjectId);
                _clientProjectAdapter.CurrentProject.LinkSettings.SetBimName(Bim.Name);
            }

            return this;
        }

        public IBimBuilder LoadLinkedModels()
        {
            // Requires a prior successful Build; otherwise the builder is returned unchanged.
            if (Bim == null || Bim.CyraliaObjectId < 1) 
                return this;
            
            var clientBim = _clientBimAdapter.CurrentBimModel;

            var objectBuilder = new LpObjectBuilder(_workplaceAdapter,
                _lpMetadata.BuildingFields.BimCategoryName,
                _lpMetadata.BuildingFields.BimTypeName);

            // The template is built only to look up the linked-models attribute; if the template
            // has no such attribute, no linked models are loaded.
            var template = _cyraliaObjectTemplateBuilder.Build(_lpMetadata.BuildingFields.BimCategoryName,
                _lpMetadata.BuildingFields.BimTypeName);

            var bimLinkedModelsAttribute =
                template.GetCyraliaAttributeByKnownId(_knownIds.BimLinkedModels);

            if (bimLinkedModelsAttribute == null)
                return this;

            // Builds the BIM objects referenced from Bim through that attribute's known id.
            var linkedBimModels = objectBuilder.BuildObjectsByAttribute<Sync.Model.Bim>(Bim, bimLinkedModelsAttribute.KnownId);

            foreach (var linkedBim in linkedBimModels)
            {
                // Linked objects get CyraliaObjectId set from their Id, and a SyncId derived with
                // the client adapter's key so it can be compared with client linked models below.
                linkedBim.CyraliaObjectId = linkedBim.Id;
                linkedBim.SetSyncId(_clientBimAdapter.SynchronizationIdKey);

                // Only the first client linked model with an equal SyncId receives the id; with no
                // client model loaded this lookup is skipped.
                var clientLinkedBim = clientBim?.LinkedModels.FirstOrDefault(x => x.SyncId == linkedBim.SyncId);
                if (clientLinkedBim != null)
                {
                    clientLinkedBim.SetCyraliaObjectId(linkedBim.Id);
                }

                // Each linked model points back to Bim as its parent and is appended to
                // Bim.LinkedModels.
                linkedBim.Parent = Bim;
                Bim.LinkedModels.Add(linkedBim);
            }

            return this;
        }

        public IBimBuilder LoadRootBimNode()
        {
            if (Bim == null || Bim.CyraliaObjectId < 1) 
                return this;

            // Replaces any root node already set on Bim with the one fetched for its object id.
            Bim.RootBimNode = _renreRioBimAdapter.GetRootBimNode(Bim.CyraliaObjectId);
           
            return this;
        }

        public IBimBuilder LoadBimElements()
        {
            // Loads nothing; the builder is returned as is so the chain can continue.
            return this;
        }
    }
}
