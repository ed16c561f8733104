// Stand-in for the product's hand-sharing site: starts it on 127.0.0.1 at the port given (none or 0: a free port),
// prints the address for handsite.txt ("http://127.0.0.1:port") and serves until Enter.
using System;
using System.Globalization;

namespace HandSiteStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 0;
            using (var site = new HandSite(port))
            {
                Console.WriteLine(site.Address);
                Console.ReadLine();
            }
        }
    }
}
