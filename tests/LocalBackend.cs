using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Handlers;

namespace Tests
{
    /// <summary>
    /// A backend on this machine for the test's requests: the verification handler points at it until disposed.
    /// </summary>
    public sealed class LocalBackend : IDisposable
    {
        private readonly HttpListener listener;
        private readonly string previousUrl = VerificationHandler.I.backendUrl;

        public LocalBackend()
        {
            listener = Listen(out string url);
            VerificationHandler.I.backendUrl = url + "/";
        }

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

        /// <summary>Waits for the next request and answers it; returns its path and body.</summary>
        public (string path, string body) Answer(string response, int status = 200)
        {
            var next = listener.GetContextAsync();
            if (!next.Wait(5000)) throw new TimeoutException("no request reached the backend");
            HttpListenerContext context = next.Result;
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            context.Response.StatusCode = status;
            byte[] bytes = Encoding.UTF8.GetBytes(response);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return (context.Request.Url.AbsolutePath, body);
        }

        public void Dispose()
        {
            VerificationHandler.I.backendUrl = previousUrl;
            listener.Close();
        }
    }
}
