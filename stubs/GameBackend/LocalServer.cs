// The part the two server stand-ins on this machine share (stubs/GameBackend and stubs/GameServicesBackend): an HTTP
// listener on 127.0.0.1, at the port a setting names (a free one when unset), that answers each request on its own
// background thread with what the stand-in's answer gives (text, or an object sent as JSON, and its status). A request
// that HttpListener answers itself (411 Length Required: a POST or PUT with no Content-Length, not chunked) is left
// at that. Each keeps its state as a server keeps it, in a file of its own under the persistent data path.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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

    /// <summary>Keeps the state in the file of this name under the persistent data path.</summary>
    public static void Keep(string file, object state) =>
        File.WriteAllText(Path.Combine(UnityEngine.Application.persistentDataPath, file), JsonConvert.SerializeObject(state));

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
