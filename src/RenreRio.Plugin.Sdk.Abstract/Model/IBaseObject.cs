using System;
using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Template;
using RenreRio.Plugin.Sdk.Abstract.Value;

namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    /// <summary>
    /// Интерфейс объекта системы (Элемент в терминологии Autodesk Revit, слой в терминологии 3Ds MAX)
    /// </summary>
    public interface IBaseObject
    {
        /// <summary>
        /// External Id-шники BIM-элементов объекта
        /// </summary>
        List<string> BimElements { get; }

        /// <summary>
        /// Объекты, которых нужно создать/обновить до текущего объекта (или наоборот, после текущего).
        /// Например - если есть объект PD000000001, у которого установлено поле BimRef со значением равным 2, значит его нужно создать после выполнения операции, который создаст/обновит RenreRio-объект с Id-шником равным 2.
        /// </summary>
        long? BimRef { get; set; }

        /// <summary>
        /// Read-only; it cannot be set directly through this interface.
        /// </summary>
        bool HasBimRelations { get; }

        /// <summary>
        /// Имеются ли объекты с таким же синхронизационным Id-шником (SyncId стремится к инварианту - уникальности). Ещё подобное "свойство" встречается в m'таблица под названием "ДубляжСиД" и ищется только в объектах-datasourc-ов
        /// </summary>
        bool HasDuplicatesWithSameSyncId { get; set; }

        /// <summary>
        /// HasParent is read-only, so parentage changes only through Parent.
        /// </summary>
        bool HasParent { get; }

        bool HasUniqueId { get; }

        long Id { get; set; }

        bool IsIntegratedWithBim { get; }

        string CyraliaCategoryName { get; }

        /// <summary>
        /// CyraliaObjectId has no setter; it changes only through SetCyraliaObjectId.
        /// </summary>
        long CyraliaObjectId { get; }

        long CyraliaObjectTypeId { get; set; }

        string CyraliaTypeName { get; }

        /// <summary>
        /// Шаблон, который описывает сущность, которая делает объект конкретным (например, если есть конкретное помещение, то может быть совершенно разные помещения: Комнаты, Звуконепроницаемая комната, Переходы и т.п.)
        /// </summary>
        ICyraliaObjectTemplate Template { get; }

        string Name { get; }

        IBaseObject Parent { get; set; }

        /// <summary>
        /// SyncId is meant to be unique; HasDuplicatesWithSameSyncId flags objects sharing one. It
        /// can be set directly or through SetSyncId with a key.
        /// </summary>
        string SyncId { get; set; }
        void SetSyncId(string syncIdKey);

        string UniqueId { get; set; }

        Dictionary<string, IValue> Values { get; }

        string ValuesAsJson { get; set; }

        DateTime? DateCreated { get; }
        
        DateTime? DateArchived { get; }
      

        /// <summary>
        /// BimElements has no setter, so BIM element ids are added here.
        /// </summary>
        void AddBimElements(IEnumerable<string> bimElementsIds);

        /// <summary>
        /// Returns an IBaseObject, so calls can be chained.
        /// </summary>
        IBaseObject SetCyraliaObjectId(long id);

        IValue GetValue(string valueName);

        /// <summary>
        /// Generic setter that looks up the attribute by known id and also returns an IBaseObject
        /// for chaining.
        /// </summary>
        IBaseObject SetValue<T>(string knownId, T value);
    }
}
