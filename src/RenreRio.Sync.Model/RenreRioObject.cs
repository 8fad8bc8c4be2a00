/*
 * Plain data holder for an object's name, URL and numeric id, with no behaviour.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;

namespace RenreRio.Sync.Model
{
    public class RenreRioObject : IRenreRioObject
    {
        public string Name { get; set; }
        public string ObjectUrl { get; set; }
        public long Id { get; set; }
    }
}
