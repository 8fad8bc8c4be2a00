/*
 * Carries input for creating an object: string-keyed values plus a sequence of BIM element ids.
 */
using System.Collections.Generic;

namespace RenreRio.Sync.Adapters.Dto.CreateObjectDto
{
    public class CreateLpObjectArgs
    {
        public IDictionary<string, object> Values { get; set; }
        public IEnumerable<string> BimElementIds { get; set; }
    }
}
