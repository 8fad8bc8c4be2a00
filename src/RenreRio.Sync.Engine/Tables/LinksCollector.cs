/*
 * Accumulates parent-to-child link pairs keyed by parent link, and returns them with null children
 * filtered out.
 */
using System.Collections.Generic;
using System.Linq;

namespace RenreRio.Sync.Engine.Tables
{
    public class LinksCollector : Plugin.Sdk.Abstract.Tables.ILinksCollector
    {
        private readonly IDictionary<string, List<string>> _links = new Dictionary<string, List<string>>();

        /// <summary>
        /// A null child still registers the parent, so a root with no children appears in GetLinks
        /// with an empty sequence.
        /// </summary>
        public void AddLink(string parentLink, string dependetLink = null)
        {
            if (_links.TryGetValue(parentLink, out var childs))
                childs.Add(dependetLink);
            else
                _links.Add(parentLink, new List<string>{dependetLink});
        }

        public IDictionary<string, IEnumerable<string>> GetLinks()
        {
            return _links.ToDictionary(k => k.Key, k => k.Value.Where(v => v != null).AsEnumerable());
        }
    }
}
