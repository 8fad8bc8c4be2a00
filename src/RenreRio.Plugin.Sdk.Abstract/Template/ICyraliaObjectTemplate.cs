using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.ObjectType;

namespace RenreRio.Plugin.Sdk.Abstract.Template
{
    /// <summary>
    /// Шаблон (ID-шаблон) поставляет "схему" данных представленную в m'таблице в виде сущности
    /// </summary>
    public interface ICyraliaObjectTemplate
    {
        IObjectType ObjectType { get; }

        ICyraliaObjectAttribute GetCyraliaAttributeByKnownId(string knownId);

        IEnumerable<ICyraliaObjectAttribute> GetCyraliaAttributesByRelatedTypeId(long typeId);

        /// <summary>
        /// Try pattern that returns false instead of failing when no custom attribute has this
        /// name; knownId is then not meaningful.
        /// </summary>
        bool TryGetCustomAttributeKnownIdByName(string name, out string knownId);

        IEnumerable<ICyraliaObjectAttribute> GetAllAttributes();
    }
}
