/*
 * Attribute values of a project object: type, name, description, creation, start and end dates,
 * and people. Nullable dates may be absent, and lastModifiedDate stays as raw text rather than a
 * DateTime.
 */
using System;

namespace RenreRio.Sync.Adapters.Dto
{
  public class LpProjectObjectValues
  {
    public LpObjectTypeDto type { get; set; }
    public string lastModifiedDate { get; set; }
    public DateTime? closeDate { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public DateTime creationDate { get; set; }
    public DateTime startDate { get; set; }
    /// <summary>
    /// Calculated end date, kept apart from the explicit endDate; either can be null.
    /// </summary>
    public DateTime? calcEndDate { get; set; }
    public DateTime? endDate { get; set; }
    public LpManagerDto managers { get; set; }
    public LpControllerDto[] controllers { get; set; }
    public LpExecutorDto[] executors { get; set; }
  }
}
