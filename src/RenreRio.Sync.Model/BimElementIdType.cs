/*
 * Names BIM element id kinds; ObjectId is 0, the Revit kinds 12 and 13.
 */
namespace RenreRio.Sync.Model
{
    public enum BimElementIdType
    {
        ObjectId,
        RevitUniqueId = 12,
        RevitExportId = 13
    }
}
