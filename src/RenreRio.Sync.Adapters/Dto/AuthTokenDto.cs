/*
 * Holds the claims of a decoded auth token as plain settable properties named like its keys.
 */
namespace RenreRio.Sync.Adapters.Dto {

    public class AuthTokenDto
    {
        public string sub { get; set; }
        public string cid { get; set; }
        public int iat { get; set; }
        public string jti { get; set; }
        public string iss { get; set; }
        public int exp { get; set; }
    }
}
