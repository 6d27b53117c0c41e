// The part the two server stand-ins on this machine share (stubs/GameBackend and stubs/GameServicesBackend): an HTTP
// listener on 127.0.0.1, at the port a setting names (a free one when unset), that answers each request on its own
// background thread with what the stand-in's answer gives (text, or an object sent as JSON, and its status). A request
// that HttpListener answers itself (411 Length Required: a POST or PUT with no Content-Length, not chunked) is left
// at that. Each keeps its state as a server keeps it, in a file of its own under the persistent data path, written a
// moment after a change (off the requests' path) and as the program ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

public static class LocalServer
{
    /// <summary>The answer to one request: text, or an object sent as JSON; status is set on failure.</summary>
    public delegate object Answer(HttpListenerRequest request, string body, ref int status);

    /// <summary>
    /// Starts a server on 127.0.0.1 at the port of the setting portSetting (a free one when unset), its thread named
    /// name, that answers each request by answer; returns its root URL, ending with a slash.
    /// </summary>
    public static string Start(string portSetting, string name, Answer answer)
    {
        int port = int.TryParse(Environment.GetEnvironmentVariable(portSetting), out int setting) ? setting : 0;
        if (port == 0)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }
        string url = $"http://127.0.0.1:{port}/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(() => Serve(listener, answer)) { IsBackground = true, Name = name }.Start();
        return url;
    }

    /// <summary>The state kept in the file of this name under the persistent data path (null before it was first kept).</summary>
    public static T Kept<T>(string file) where T : class
    {
        string path = Path.Combine(UnityEngine.Application.persistentDataPath, file);
        return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
    }

    /// <summary>The seconds a change waits before its file is written (the changes of that moment written together).</summary>
    public const double KeepDelay = 0.2;

    /// <summary>The files with a write to come, by name: each one's write; and the lock the writes take in turn.</summary>
    private static readonly Dictionary<string, Action> pending = new();
    private static readonly object writing = new();

    static LocalServer() => AppDomain.CurrentDomain.ProcessExit += (_, _) =>
    {
        Action[] writes;
        lock (pending) writes = new List<Action>(pending.Values).ToArray();
        foreach (Action write in writes) write();
    };

    /// <summary>
    /// Keeps the server's state, as the function gives it (read under the server's gate), in the file of this name under
    /// the persistent data path: written a moment after the change, or as the program ends.
    /// </summary>
    public static void Keep(string file, object gate, Func<object> state)
    {
        lock (pending)
        {
            if (pending.ContainsKey(file)) return;
            void Write()
            {
                lock (writing)
                {
                    lock (pending) if (!pending.Remove(file)) return;
                    string text;
                    lock (gate) text = JsonConvert.SerializeObject(state());
                    File.WriteAllText(Path.Combine(UnityEngine.Application.persistentDataPath, file), text);
                }
            }
            pending[file] = Write;
            Task.Delay(TimeSpan.FromSeconds(KeepDelay)).ContinueWith(_ => Write());
        }
    }

    private static void Serve(HttpListener listener, Answer answer)
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (HttpListenerException) { return; }
            HttpListenerRequest request = context.Request;
            // HttpListener has sent this one its 411 and closed its response already.
            if (request.HttpMethod is "POST" or "PUT" && request.Headers["Content-Length"] == null && request.ContentLength64 != -1) continue;
            string body = new StreamReader(request.InputStream).ReadToEnd();
            int status = 200;
            object answered = answer(request, body, ref status);
            byte[] bytes = Encoding.UTF8.GetBytes(answered as string ?? JsonConvert.SerializeObject(answered));
            context.Response.StatusCode = status;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
