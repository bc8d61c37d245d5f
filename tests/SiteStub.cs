/*
 * Starts sites.py under python3 on a free loopback port, handing it the port and a fresh random
 * temporary folder, and makes it the default WebRequest proxy. Put lays files out in that folder
 * by host, path and query, and Dispose kills the process and removes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NUnit.Framework;

namespace Tests
{
    /// <summary>
    /// Runs stubs/sites.py on a free port with a temporary root, and sends the web requests
    /// through it.
    /// </summary>
    public sealed class SiteStub : IDisposable
    {
        private readonly Process process;
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public SiteStub()
        {
            // Binding to port 0 lets the system pick an unused port, and the listener is stopped
            // so the script can bind to that same number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string script = Path.Combine(TestContext.CurrentContext.TestDirectory, "sites.py");
            process = Process.Start(new ProcessStartInfo("python3", String.Format("\"{0}\" {1} \"{2}\"", script, port, root)) { UseShellExecute = false });
            // Polls up to 100 times, 100 ms apart, so about 10 seconds, until a connection
            // succeeds; if none ever does, the constructor still returns.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
        }

        /// <summary>
        /// Serves the content at the address.
        /// </summary>
        public void Put(string url, string content)
        {
            Put(url, Encoding.UTF8.GetBytes(content));
        }

        public void Put(string url, byte[] content)
        {
            Uri uri = new Uri(url);
            string file = root + "/" + uri.Host + uri.AbsolutePath + uri.Query;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, content);
        }

        public void Dispose()
        {
            process.Kill();
            // Waiting for exit makes sure the process has ended before its folder is deleted.
            process.WaitForExit();
            Directory.Delete(root, true);
        }
    }
}
