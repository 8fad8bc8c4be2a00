/*
 * Plain data holder pairing a numeric State with an array of external id strings.
 */
using RenreRio.Plugin.Sdk.Abstract.Bim.BimIntegration;

namespace RenreRio.Sync.Model
{
    public class BimStateItem : IBimStateItem
    {
        public int State { get; set; }
        public string[] ExternalIds { get; set; }
    }
}
