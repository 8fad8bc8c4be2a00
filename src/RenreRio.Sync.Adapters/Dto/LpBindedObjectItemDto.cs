/*
 * One page of bound objects: the attribute definitions, the object items, and the total count
 * across all pages.
 */
using System.Collections.Generic;

namespace RenreRio.Sync.Adapters.Dto
{
  public class LpBindedObjectItemDto
  {
    public IEnumerable<LpAttribute> attributes { get; set; }
    public IEnumerable<LpProjectObjectDto> items { get; set; }
    public int totalCount { get; set; }

  }
}
