/*
 * Gantt chart payload holding attribute definitions, task rows, a total count, an
 * executable-document flag and project dates.
 */
namespace RenreRio.Sync.Adapters.Dto
{
  public class LpGanttChartDto
  {
    public LpAttribute[] attributes { get; set; }
    public bool hasExecutableDocument { get; set; }
    public LpTaskDto[] items { get; set; }
    public int totalCount { get; set; }
    public LpProjectDates LpProject { get; set; }
  }
}
