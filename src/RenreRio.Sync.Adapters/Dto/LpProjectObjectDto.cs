/*
 * A project object as returned in lists: ids, URL, read and edit permissions, state, and status
 * flags. The attribute data itself sits in the separate values object.
 */
namespace RenreRio.Sync.Adapters.Dto
{
  public class LpProjectObjectDto
  {
    public long id { get; set; }
    public string uniqueId { get; set; }
    public string objectUrl { get; set; }
    public bool isObject { get; set; }
    /// <summary>
    /// Typed attribute values of the object; the same shape is used for single project info and for
    /// bound-object lists.
    /// </summary>
    public LpProjectObjectValues values { get; set; }
    public bool isClosed { get; set; }
    public bool isUnread { get; set; }
    public bool isMarked { get; set; }
    public bool CanRead { get; set; }
    public bool CanEdit { get; set; }
    public bool canChangeType { get; set; }
    public bool CanDelete { get; set; }
    public bool CanUnread { get; set; }
    public int state { get; set; }
    public bool isExpired { get; set; }
    public bool isEditable { get; set; }
  }
}
