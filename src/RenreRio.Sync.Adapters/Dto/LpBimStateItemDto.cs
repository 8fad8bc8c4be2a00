/*
 * Pairs one numeric state with the external ids it applies to.
 */
namespace RenreRio.Sync.Adapters.Dto
{
    public class LpBimStateItemDto
    {
        public int state { get; set; }
        public string[] externalIds { get; set; }
    }
}
