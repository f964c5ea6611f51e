using System;
using System.IO;
using Microsoft.AspNetCore.Builder;

namespace Quatetro.Tests.Support
{
    /// <summary>
    /// One backend stand-in per test run on a free loopback port, with the app pointed at it
    /// through QUATETRO_API_URL and HOME at a fresh folder for the app's database and settings.
    /// </summary>
    public static class TestBackend
    {
        public static readonly WebApplication Server;
        public static readonly string Url;
        public static readonly string Home;

        static TestBackend()
        {
            Home = Path.Combine(Path.GetTempPath(), "quatetro-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Home);
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Home, ".local", "share"));
            Server = global::Server.ServerHost.Start(0);
            Url = "http://127.0.0.1:" + global::Server.ServerHost.Port(Server);
            Environment.SetEnvironmentVariable("QUATETRO_API_URL", Url);
        }
    }
}
