/*
 * Declares server-side BIM operations, most keyed by a long bim id. They cover creating BIM
 * objects and versions from an uploaded file id, and reading bindings between BIM elements and
 * platform objects. They also read element states, toolbar items and the model tree, and change or
 * check bindings.
 */
#region

using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Bim;
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;
using RenreRio.Sync.Model.BimIntegration;

#endregion

namespace RenreRio.Sync.Model.Adapters
{
    public interface IRenreRioBimAdapter
    {
        IBim CurrentBimModel { get; set; }
        long CreateBimObject(string bimObjectName);
        long CreateBimVersionObject(long bimObjectId, long uploadedFileId);
        long SelectBimObject();

        void UnbindLpObjectsFromBim(long cyraliaObjectId);

        IEnumerable<IBindedObjectType> GetAllBindedObjectsTypes(long bimId);
        IEnumerable<IBindedObjectType> GetBindedObjectsTypes(long bimId, IEnumerable<long> elementIds);

        IEnumerable<IRenreRioObject> GetAllBindedObjects(long bimId, int objectTypeId);
        IEnumerable<IRenreRioObject> GetBindedObjects(long bimId, long elementId, int objectTypeId);
        IEnumerable<IBimStateItem> GetElementsState(long bimId);
        IEnumerable<IBimState> GetBimStatesList(long bimId);
        IEnumerable<IToolbarItem> GetListToolbarItems();
        IRelatedObjects GetRelatedObjectsByRenreRioObjectId(long bimId, long objectId);
        IEnumerable<IBimElement> GetBindedBimElements(long bimId, long objectId);
        /// <summary>
        /// bimElementIdType picks which id kind the returned strings hold.
        /// </summary>
        List<string> GetBindedElementIds(long bimId, long objectId, BimElementIdType bimElementIdType);
        string GetOriginFormat(long bimId);
        IRootBimNode GetRootBimNode(long bimId);
        /// <summary>
        /// Takes the model and one list of elements per call, with an isLastPage flag passed
        /// alongside.
        /// </summary>
        void CreateBimElementNodes(IBim bim, List<IBimElement> bimElements,bool isLastPage);

        List<BimEngine> GetAvailableBimEngines();

        /// <summary>
        /// Element ids are passed as strings of the kind named by bimElementIdType, the same form
        /// GetBindedElementIds returns.
        /// </summary>
        void UpdateBindings(long bimId, long cyraliaObjectId, BimElementIdType bimElementIdType, IEnumerable<string> bimModelElementIds);

        /// <summary>
        /// Takes the requested element ids and the currently bound ids as two separate lists and
        /// answers with a single bool.
        /// </summary>
        bool CheckUpdateBindings(long bimId, long objectId, List<string> bimElementIds,
            List<string> bindedBimElementIds);

        bool IsElementsBindedInCurrentSession(long bimId, long objectId, List<string> bimElementIds);
    }
}
