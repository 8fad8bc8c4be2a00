// Stand-in for the RenreRio workplace server: runs the replacement on its own for a manual run of the add-in.
using System;

namespace RenreRio.Stubs.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            using (var server = new RenreRioServer())
            {
                server.Start(args.Length > 0 ? int.Parse(args[0]) : 8080);
                Console.WriteLine($"RenreRio server replacement listens on {server.Url} (user admin, password admin); Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
