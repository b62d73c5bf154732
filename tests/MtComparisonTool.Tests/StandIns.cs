using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace MtComparisonTool.Tests
{
    // starts the Language Cloud server stand-in once, on a free loopback port, and points the plug-in at it
    public static class StandIns
    {
        private static readonly Lazy<HttpListener> Server = new Lazy<HttpListener>(() =>
        {
            // Port 0 lets the operating system pick a free port; it is read and released so
            // HttpListener can bind the same number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            Environment.SetEnvironmentVariable("MTCOMPARISON_API_URL", url);
            return LanguageCloudServer.LanguageCloudServer.Start(url, DataFile("engines.json"));
        });

        public static void StartServer()
        {
            // Reading Value runs the factory on the first call only, since Lazy's default mode is
            // thread-safe; later and concurrent callers get the same listener.
            _ = Server.Value;
        }

        public static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name);
        }
    }
}
