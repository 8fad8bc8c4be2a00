/*
 * Outcome of a bulk create: an overall success flag plus one result per object.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.CyraliaQueryResults
{
    public class BulkCreatedResult
    {
        public bool IsSuccess { get; set; }
        public IList<CreatedResult> CreatedObjectsResults { get; set; }
    }
}
