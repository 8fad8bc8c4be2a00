using System;
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Value
{
    /// <summary>
    /// Also offers the ICloneable copy, alongside the typed Clone&lt;T&gt; below.
    /// </summary>
    public interface IValue : ICloneable
    {
        bool IsCustomForSync { get; }
        bool IsDefault { get; }

        string KnownId { get; }

        /// <summary>
        /// Имя. В m'таблице чувствительно к регистру (например, значения customAttributeDictionaryRecord-записи созданные вручную буквально не равны и не могут одновременно существовать в системе)
        /// </summary>
        string Name { get; }
        bool NameIsNonUnique { get; }

        bool CanBeNull { get; }
        int Precision { get; }
        ValueType ValueType { get; }

        IValue Clone<T>(T value);
        /// <summary>
        /// Set, SetAsCustomForSync and SetNameAsNonUnique return IValue, so calls can be chained.
        /// </summary>
        IValue Set<T>(T value);
        IValue SetAsCustomForSync();
        IValue SetNameAsNonUnique();
        /// <summary>
        /// Typed readers return nullable results, so an empty value can be told apart from zero or
        /// false.
        /// </summary>
        bool? ValueAsBool();
        DateTime? ValueAsDateTime();
        DateTime? ValueAsDate();
        double? ValueAsDouble();
        int? ValueAsInt();
        long? ValueAsLong();

        string ValueAsString();
        string ValueAsListOfValues();
        long? ValueAsRelation();
        List<string> ValueAsMultiplyRelation();
        bool CanParse(ValueType valueType);

        object GetOriginValue();
    }
}
