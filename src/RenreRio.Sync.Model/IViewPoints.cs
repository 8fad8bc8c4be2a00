/*
 * Exposes a read-only list of ViewPoint entries.
 */
using System.Collections.Generic;

namespace RenreRio.Sync.Model
{
    public interface IViewPoints
    {
        List<ViewPoint> ViewPoints { get; }
    }
}
