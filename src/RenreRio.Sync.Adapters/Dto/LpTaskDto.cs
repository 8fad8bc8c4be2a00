/*
 * Task row of a Gantt chart, with its permissions, status flags, parent link, nesting level and
 * child groups. Tasks form a tree in which each LpTaskDto holds Child groups and each Child holds
 * further LpTaskDto items, so walking it means alternating between the two types.
 */
namespace RenreRio.Sync.Adapters.Dto
{
  public class LpTaskDto
  {
    public long id { get; set; }
    public string uniqueId { get; set; }
    public string objectUrl { get; set; }
    public bool isObject { get; set; }
    public LpTaskValues values { get; set; }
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
    /// <summary>
    /// Ids of the attributes the caller may edit on this task.
    /// </summary>
    public int[] editableAttributeIds { get; set; }
    /// <summary>
    /// Null for tasks that have no parent task.
    /// </summary>
    public long? parentId { get; set; }
    public bool hasExpiredCheckpoints { get; set; }
    public int level { get; set; }
    public Child[] childs { get; set; }
  }

  /// <summary>
  /// Grouping node between task levels, carrying its own name, object count, and an attribute flag
  /// that marks an attribute-based group.
  /// </summary>
  public class Child
  {
    public int id { get; set; }
    public string name { get; set; }
    public int parentId { get; set; }
    public bool showAttributeName { get; set; }
    public int objectCount { get; set; }
    public bool isAttribute { get; set; }
    public LpTaskDto[] childs { get; set; }
    public int level { get; set; }
  }

}
