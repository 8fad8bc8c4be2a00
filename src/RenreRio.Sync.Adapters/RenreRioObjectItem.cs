/*
 * Holds an object's id, name, type id and edit flag from a path DTO and displays as its name.
 */
namespace RenreRio.Sync.Adapters
{
  public class RenreRioObjectItem
  {
    public int Id { get; }

    public string Name { get; }

    public int TypeId { get; set; }

    public bool CanEdit { get; }

    public RenreRioObjectItem(DtoNew.ObjectInPathDto item)
    {
      // A null name becomes an empty string, so ToString never returns null.
      Name = item.name ?? string.Empty;
      Id = item.id;
      CanEdit = item.canEdit;
      TypeId = item.objectTypeId;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
