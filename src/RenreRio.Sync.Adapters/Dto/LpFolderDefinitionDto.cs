/*
 * Folder definition with id, display text, name and type; parentId is kept untyped as object.
 */
namespace RenreRio.Sync.Adapters.Dto
{
  public class LpFolderDefinitionDto
  {
    public int id { get; set; }
    public object parentId { get; set; }
    public string text { get; set; }
    public string name { get; set; }
    public LpFolderTypeDto type { get; set; }
  }
}
