/*
 * Outcome of creating one object: its id, name, URL and success flag.
 */
namespace RenreRio.Plugin.Sdk.Abstract.CyraliaQueryResults
{
    public class CreatedResult
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public string ObjectUrl { get; set; }

        public bool IsSuccess { get; set; }
    }
}
