// The game's backend stand-in, its social routes: the news (`news`: GET answers the latest posted, {} while there is
// none; POST keeps the announcement posted, stamped with the time it is posted unless it gives its startDate), the
// reports the players file (`report/player`, `report/chat`, `report/nickname`, `report/bug`: kept, with the reporter's
// account), and the game's database (`db/<path>`: POST adds the value posted under the path, GET answers the values
// under it, "null" when there are none), where the friends' chats are kept.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>A report a player filed: its kind (the route's last part), the reporter's account id and what was sent.</summary>
    public sealed record Report(string Kind, string ReporterId, string Body);

    private static readonly List<Report> reports = new();
    private static readonly Dictionary<string, JArray> database = new();
    private static JObject news;

    /// <summary>The reports filed so far, in order.</summary>
    public static List<Report> Reports { get { lock (gate) return new List<Report>(reports); } }

    /// <summary>The account signed in with the session's token (null for none).</summary>
    public static Account AccountOf(string token)
    {
        lock (gate) return token != null && sessions.TryGetValue(token, out Account account) ? account : null;
    }

    /// <summary>The account of this id (null for none).</summary>
    public static Account FindAccount(string id)
    {
        lock (gate) foreach (Account account in accounts.Values) if (account.Id == id) return account;
        return null;
    }

    /// <summary>Whether the account of this id holds a session (is signed in).</summary>
    public static bool IsSignedIn(string id)
    {
        lock (gate) foreach (Account account in sessions.Values) if (account.Id == id) return true;
        return false;
    }

    private static object News(HttpListenerRequest request, string body)
    {
        if (request.HttpMethod != "POST") return (object)news ?? new { };
        JObject posted = JObject.Parse(body);
        posted["startDate"] ??= DateTime.UtcNow.ToBinary();
        news = posted;
        return news;
    }

    private static object FileReport(string path, Account reporter, string body)
    {
        string kind = path.Substring("report/".Length);
        reports.Add(new Report(kind, reporter.Id, body));
        return kind == "bug" ? new { body = new { reportId = reports.Count.ToString() } } : new { };
    }

    private static object Database(HttpListenerRequest request, string path, string body)
    {
        string key = path.Substring("db/".Length);
        if (request.HttpMethod == "POST")
        {
            if (!database.TryGetValue(key, out JArray values)) database[key] = values = new JArray();
            values.Add(JToken.Parse(body));
            return new { };
        }
        return database.TryGetValue(key, out JArray found) ? found : "null";
    }
}
