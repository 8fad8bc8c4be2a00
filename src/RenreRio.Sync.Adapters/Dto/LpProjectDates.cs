/*
 * Start and end dates of a project, as carried by the Gantt chart payload.
 */
using System;

namespace RenreRio.Sync.Adapters.Dto
{
  public class LpProjectDates
  {
    public DateTime startDate { get; set; }
    public DateTime endDate { get; set; }
  }
}
