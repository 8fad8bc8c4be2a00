/*
 * Describes one state entry: id, name, hex color, and system and default flags.
 */
namespace RenreRio.Sync.Adapters.Dto
{
    public class LpBimStateDto
    {
        public int id { get; set; }
        public string name { get; set; }
        public string hex { get; set; }
        public bool isSystem { get; set; }
        public bool isDefault { get; set; }
    }
}
