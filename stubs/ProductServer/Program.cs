// Stand-in for the product's server: starts it on 127.0.0.1 at the port given (none or 0: a free port), prints the
// address for servers.txt ("host:port") and serves until Enter.
using System;
using System.Globalization;

namespace ProductServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0;
            using (var server = new ProductServer(port))
            {
                Console.WriteLine($"127.0.0.1:{server.Port}");
                Console.ReadLine();
            }
        }
    }
}
