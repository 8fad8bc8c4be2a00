using System.Runtime.Serialization;

namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public enum DistinctionType
    {
        [EnumMember(Value = "Equal")]
        Equal,

        [EnumMember(Value = "TargetObjectNotFound")]
        TargetObjectNotFound,

        [EnumMember(Value = "OriginObjectNotFound")]
        OriginObjectNotFound,

        [EnumMember(Value = "TargetObjectValuesChanged")]
        TargetObjectValuesChanged,

        [EnumMember(Value = "TargetObjectParentNotFound")]
        TargetObjectParentNotFound,

        [EnumMember(Value = "TargetObjectParentIsDifferent")]
        TargetObjectParentIsDifferent,

        [EnumMember(Value = "TargetObjectBimRefIsDifferent")]
        TargetObjectBimRefIsDifferent,

        None = Equal,
        NotFoundTarget = TargetObjectNotFound,
        NotFoundInTarget = TargetObjectNotFound,
        NotFoundOrigin = OriginObjectNotFound,
        NotFoundInOrigin = OriginObjectNotFound,
        Changed = TargetObjectValuesChanged,
        Distinction = TargetObjectValuesChanged,
        Value = TargetObjectValuesChanged,
        Missing = TargetObjectValuesChanged,
        ParentNotFound = TargetObjectParentNotFound,
        ParentChanged = TargetObjectParentIsDifferent,
        ParentDistinction = TargetObjectParentIsDifferent,
        BimReferenceChanged = TargetObjectBimRefIsDifferent,
        BimReference = TargetObjectBimRefIsDifferent,
        NotInBim = TargetObjectBimRefIsDifferent
    }
}
