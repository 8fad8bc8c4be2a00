/*
 * Immutable record pairing a link string with its related cells and a description, all set once in
 * the constructor.
 */
#region

using System.Collections.Generic;
using RenreRio.Plugin.Sdk.Abstract.Tables;

#endregion

namespace RenreRio.Sync.Model.Tables
{
    public class DuplicatedLink : IDuplicatedLink
    {
        public string Link { get; }
        public IEnumerable<ICell> RelatedCells { get; }
        public string Description { get; }

        public DuplicatedLink(string link, IEnumerable<ICell> relatedCells, string description)
        {
            Link = link;
            RelatedCells = relatedCells;
            Description = description;
        }
    }
}
