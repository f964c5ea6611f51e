// Stand-in for the app's backend (which can't be had): command line start, `dotnet run --project stubs/Server -- PORT [SEED]`.
using System;
using Microsoft.Extensions.Hosting;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string seed = args.Length > 1 ? args[1] : null;
            var app = ServerHost.Start(port, seed);
            Console.WriteLine("Server listening on http://127.0.0.1:" + ServerHost.Port(app) + ServerHost.ApiPrefix + " (Ctrl+C stops it)");
            app.WaitForShutdown();
        }
    }
}
