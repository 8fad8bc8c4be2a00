/*
 * Wraps a folder DTO as a list entry that shows the folder's name and records whether it has any
 * child folders.
 */
using System.Linq;

namespace RenreRio.Sync.Adapters
{
  internal class FolderItem
  {
    public int Id { get; private set; }

    public string Name { get; private set; }

    public bool HasSubFolders { get; set; }

    public bool IsSystem { get; }

    public FolderItem(DtoNew.FolderDto folder)
    {
      Id = folder.id;
      Name = folder.name;
      // A null children list, an empty list or a null first child all count as no subfolders.
      HasSubFolders = folder.children?.FirstOrDefault() != null;
      IsSystem = folder.isSystem;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
