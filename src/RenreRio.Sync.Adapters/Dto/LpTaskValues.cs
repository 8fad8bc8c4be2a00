/*
 * Attribute values of a Gantt task: type, dates, name, project reference, managers, BIM reference
 * and external project ids. Several members are typed as object or object[], so their JSON is
 * taken as-is and not mapped to known types.
 */
using System;

namespace RenreRio.Sync.Adapters.Dto
{
  public class LpTaskValues
  {
    public LpObjectTypeDto type { get; set; }
    public DateTime lastModifiedDate { get; set; }
    public DateTime? closeDate { get; set; }
    public string name { get; set; }
    public object description { get; set; }
    public object parentTask { get; set; }
    public object parentDocument { get; set; }
    public LpGanttChartProjectDto LpProject { get; set; }
    public DateTime creationDate { get; set; }
    public DateTime startDate { get; set; }
    public DateTime? endDate { get; set; }
    public bool isRouteTask { get; set; }
    public bool isResolution { get; set; }
    public LpManagerDto managers { get; set; }
    public object[] checkpoints { get; set; }
    public object[] controllers { get; set; }
    public object[] executors { get; set; }
    public LpBimRefDto bimRef { get; set; }
    /// <summary>
    /// External project ids stay null when the task has none.
    /// </summary>
    public long? MSProjectID { get; set; }
    public long? MSProjectUniqueID { get; set; }
  }
}
