/*
 * Declares a numeric code set for attribute data types and an interface for bulk changes to
 * objects: archiving, deleting, editing values, applying comparison results and attaching objects
 * to an attribute. The interface only states the operations, so how and in what order they run is
 * up to each implementation.
 */
using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Comparison;
using RenreRio.Plugin.Sdk.Abstract.Model;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Sync.Adapters
{
    #region Enum

    /// <summary>
    /// Codes are not contiguous: 10, 14, 15 and 20 to 24 have no name.
    /// </summary>
    public enum AttributeDataType
    {
        Boolean = 0,
        Integer = 1,
        Float = 2,
        Date = 3,
        DateTime = 4,
        SingleText = 5,
        MultiLineText = 6,
        RichFormatText = 7,
        Url = 8,
        ListOfValues = 9,
        Counter = 11,
        DepartmentRef = 12,
        EmployeeRef = 13,
        Relation = 16,
        EmployeeList = 17,
        Files = 18,
        ObjectType = 19,
        DocumentResolutionFiles = 25,
        EmployeeGroupRef = 26,
        Progress = 27,
        AttributeDefRef = 28,
        /// <summary>
        /// Min and Max are aliases for 0 and 28, so a check that a value lies between them also
        /// accepts the unnamed gap values.
        /// </summary>
        Min = Boolean,
        Max = AttributeDefRef
    }

    #endregion Enum

    public interface ILpObjectsEditor
    {
        void Archive(List<IBaseObject> objects);

        void Delete(List<IBaseObject> objects);

        /// <summary>
        /// Takes many objects at once, each mapped to the values to set on it; the overload below
        /// handles a single object.
        /// </summary>
        void Edit(Dictionary<IBaseObject, List<IValue>> objectsToEdit);

        void Edit(IBaseObject baseObject, List<IValue> valuesToEdit);

        void EditObjects(List<IComparisonResult> comparisonResults);

        /// <summary>
        /// The target attribute is named by a string known id, not by an enum value.
        /// </summary>
        void AttachObjects(IBaseObject targetObject, string targetAttributeKnownId, List<IBaseObject> objectsToAttach);
    }
}
