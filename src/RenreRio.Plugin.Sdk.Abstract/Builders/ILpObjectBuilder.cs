/*
 * Builds server-side objects by id, either untyped or as a chosen IBaseObject subtype T, and lists
 * T objects reached from an object through an attribute known id.
 */
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Model;

namespace RenreRio.Plugin.Sdk.Abstract.Builders
{
    /// <summary>
    /// Построитель прикладных объектов (IElement на серверной стороне)
    /// </summary>
    public interface ILpObjectBuilder
    {
        IBaseObject BuildObject(long objectId);

        T BuildObject<T>(long id) where T : IBaseObject;

        List<T> BuildObjectsByAttribute<T>(IBaseObject baseObject, string attributeKnownId) where T : IBaseObject;
    }
}
