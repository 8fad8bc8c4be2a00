/*
 * Lazily starts one shared server the first time Url is read and gives its address to every test,
 * while SignedIn opens a new workplace adapter against that address as admin and signs it in.
 */
using RenreRio.Stubs.Server;
using RenreRio.Sync.Adapters;

namespace RenreRio.Tests
{
    /// <summary>The server replacement, started once in-process on 127.0.0.1 and a free port.</summary>
    public static class TestServer
    {
        private static RenreRioServer _server;

        public static string Url
        {
            get
            {
                // Locking on the type makes concurrent first reads start only one server, and
                // every later read returns the same Url.
                lock (typeof(TestServer))
                {
                    if (_server == null)
                    {
                        _server = new RenreRioServer();
                        _server.Start();
                    }
                    return _server.Url;
                }
            }
        }

        public static RenreRioWorkplaceAdapter SignedIn()
        {
            var workplace = new RenreRioWorkplaceAdapter();
            workplace.Open(Url, "admin", "admin");
            workplace.SignIn();
            return workplace;
        }
    }
}
