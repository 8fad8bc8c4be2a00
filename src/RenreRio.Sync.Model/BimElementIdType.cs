namespace RenreRio.Sync.Model
{
    public enum BimElementIdType
    {
        ObjectId,
        RevitUniqueId = 12,
        RevitExportId = 13,
        UniqueId = RevitUniqueId,
        ExternalId = RevitExportId,
        IfcGuid = ExternalId
    }
}
