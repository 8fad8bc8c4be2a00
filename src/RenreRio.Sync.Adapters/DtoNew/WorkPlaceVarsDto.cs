/*
 * Plain data shape holding a host name, two URLs and build information, all kept as strings.
 */
namespace RenreRio.Sync.Adapters.DtoNew
{
    public class WorkPlaceVarsDto
    {
        public string hostname { get; set; }
        public string apiUrl { get; set; }
        public string frontendUrl { get; set; }
        public string buildVersion { get; set; }
        public string buildDate { get; set; }
    }
}
