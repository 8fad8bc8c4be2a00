/*
 * Plain data shapes with settable properties and no logic: a holder for an array of engines, each
 * with a name and an integer type code.
 */
namespace RenreRio.Sync.Adapters.Dto.Bim
{
    public class AvailableEnginesDto
    {
        public Bimengine[] bimEngines { get; set; }
    }

    public class Bimengine
    {
        public string name { get; set; }
        public int bimEngineType { get; set; }
    }

}
