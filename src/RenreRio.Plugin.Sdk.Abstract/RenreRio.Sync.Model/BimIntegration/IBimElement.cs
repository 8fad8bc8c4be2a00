using System.Collections.Generic;

namespace RenreRio.Sync.Model.BimIntegration
{
    /// <summary>
    /// BIM-элемент
    /// </summary>
    public interface IBimElement
    {
        /// <summary>
        /// Id-шник сущности (объекта Cyralia)
        /// </summary>
        long ObjectId { get; set; }

        /// <summary>
        /// BimElement:BimUtils.ExternalId
        /// specialization_object:{уникальный idObject} 
        /// engineering objects: (ln_{std.CyraliaObjId}_{special.CyraliaObjId})
        /// engineering models: ln_{std.CyraliaObjId}_{special.CyraliaObjId}
        /// </summary>
        string ExternalId { get; set; }

        /// <summary>
        /// BimElement:BimUtils.ParentExternalId
        /// specialization_object_instance: {Instance_{idInstance}_{idObjectInParentInstance}} {idObject}Inst.{idEquipment}.{idInstance}
        /// technical object instance {Instance_{idInstance}_{idObjectInParentInstance}}
        /// </summary>
        string ParentExternalId { get; set; }

        /// <summary>
        /// BimElement:BimUtils.UniqueId
        /// BIM-unique Id-шник (Revit - Только там есть такие Id)
        /// </summary>
        string UniqueId { get; set; }

        bool IsInstance { get; set; }
        /// <summary>
        /// StateId is long, while IBimState.Id and IBimStateItem.State are int, so ids above the
        /// int range cannot round-trip.
        /// </summary>
        long StateId { get; set; }
        /// <summary>
        /// Property values are nullable, so a key may be present without a number.
        /// </summary>
        Dictionary<string, double?> Properties { get; set; }
    }
}
