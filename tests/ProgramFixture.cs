using RalteRex.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in on a free port with a new data folder and runs the program's
    /// start against it, as Program.Main does before it shows the main window.
    /// </summary>
    public sealed class ProgramFixture : IDisposable
    {
        private readonly Process server;
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ralterex-" + Guid.NewGuid().ToString("N"));

        public ProgramFixture()
        {
            Directory.CreateDirectory(DataFolder);
            int port = FreePort();
            string exe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SqlServer/bin/Debug/net48/SqlServerStandIn.exe"));
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " \"" + DataFolder + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            while (server.StandardOutput.ReadLine() != "listening")
            {
            }
            Settings.Default.ServerName = "127.0.0.1," + port;
            Program.Start();
        }

        /// <summary>A TCP port on this machine that nothing listens on.</summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(DataFolder, true);
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture>
    {
    }
}
