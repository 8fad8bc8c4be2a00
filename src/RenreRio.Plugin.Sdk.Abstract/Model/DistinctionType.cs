/*
 * Kinds of difference found between compared origin and target objects.
 */
using System.Runtime.Serialization;

namespace RenreRio.Plugin.Sdk.Abstract.Model
{
    public enum DistinctionType
    {
        /// <summary>
        /// EnumMember fixes the name written by DataContract serialization; each string equals its
        /// member name, so renaming a member keeps its serialized value only while this string
        /// stays.
        /// </summary>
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
        TargetObjectBimRefIsDifferent
    }
}
