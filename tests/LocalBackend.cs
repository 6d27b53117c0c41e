using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>A server on this machine for what a test serves itself (a picture's or a package's address, a library's endpoint).</summary>
    public static class LocalBackend
    {
        /// <summary>A started HTTP listener on a free port of this machine; url is its root, without the closing slash.</summary>
        public static HttpListener Listen(out string url)
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            url = $"http://localhost:{((IPEndPoint)port.LocalEndpoint).Port}";
            port.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            return listener;
        }
    }
}
