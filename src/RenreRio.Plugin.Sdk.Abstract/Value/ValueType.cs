/*
 * Attribute data types; default(ValueType) is Invalid, which is 0.
 */
namespace RenreRio.Plugin.Sdk.Abstract.Value
{
    public enum ValueType
    {
        Invalid = 0,
        /// <summary>
        /// Declared types are consecutive, from Int at 0x0B (11) to Formula at 0x16 (22).
        /// </summary>
        Int = 0x0B,
        Long = 0x0C,
        String = 0x0D,
        DateTime = 0x0E,
        Double = 0x0F,
        Boolean = 0x10,
        Date = 0x11,
        ListOfValues = 0x12,
        Relation = 0x13,
        RelationMultiple = 0x14,
        File = 0x15,
        Formula = 0x16
    }
}
