/*
 * A duplicated link with its description and the cells where it appears.
 */
using System.Collections.Generic;

namespace RenreRio.Plugin.Sdk.Abstract.Tables
{
    public interface IDuplicatedLink
    {
        string Description { get; }
        string Link { get; }
        IEnumerable<ICell> RelatedCells { get; }
    }
}
