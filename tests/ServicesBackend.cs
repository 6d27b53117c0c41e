using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Tests
{
    /// <summary>
    /// The game's services on this machine: a player is signed in to it until disposed, and each operation posted
    /// is answered with the JSON given for it (404 for the others).
    /// </summary>
    public sealed class ServicesBackend : IDisposable
    {
        private readonly HttpListener listener;
        private readonly Dictionary<string, string> answers;

        /// <summary>The operations asked for, in order, with the JSON bodies posted.</summary>
        public readonly ConcurrentQueue<(string operation, string body)> Calls = new ConcurrentQueue<(string, string)>();

        public ServicesBackend(Dictionary<string, string> answers)
        {
            this.answers = answers;
            listener = LocalBackend.Listen(out string url);
            ServicesManager.client = new ServicesClient(new ServicesClient.Session { token = "t", expiresAt = DateTime.UtcNow.AddHours(1) }, url);
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string operation = context.Request.Url.AbsolutePath.Trim('/');
                    Calls.Enqueue((operation, new StreamReader(context.Request.InputStream).ReadToEnd()));
                    bool known = answers.TryGetValue(operation, out string answer);
                    context.Response.StatusCode = known ? 200 : 404;
                    byte[] bytes = Encoding.UTF8.GetBytes(known ? answer : "no such operation");
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }
            catch (Exception) { }
        }

        /// <summary>Runs frames until the condition holds (the answers come back through the player loop); false after 20 s
        /// (a loaded machine's first request, the HTTP stack not yet compiled, takes seconds).</summary>
        public static bool RunUntil(Func<bool> condition)
        {
            for (int i = 0; i < 2000; i++)
            {
                if (condition()) return true;
                EngineLoop.RunFrame();
                Thread.Sleep(10);
            }
            return condition();
        }

        public void Dispose()
        {
            ServicesManager.client = null;
            listener.Close();
        }
    }
}
