// Stand-in for the game's services backend (what the ServicesClient posts its operations to): an HTTP server on this
// machine (HttpListener on 127.0.0.1, port GAME_SERVICES_PORT or a free one) that answers an operation (POST /<name>,
// its arguments as JSON) for the player signed in on stubs/GameBackend (Authorization: Bearer <the sign-in's token>;
// 401 without). It keeps each account's friends, the friend requests sent and received, the players blocked, the
// requests to join a friend's game and the invites to one, and the bug reports filed: addFriend (a request, or the
// friendship once the other had asked), removeFriend, blockUser (ends the friendship and the requests both ways; a
// blocked player's requests are refused), denyJoinRequest, denyInvite, friendInvite, friendJoinRequest, getFriendsList
// (the caller's friend state, with the gifts the game's backend keeps for it, polled again after nextPoll seconds; a
// friend's status is the one their game last sent with setUserStatus: online, or in a game with its room; a friend, a
// request's or an invite's player is named by the nickname of a gift they gave, as Name says, else by their id),
// getBlockedPlayers, generateLog. Others: 404.
// What it keeps is kept in a file (GameServicesBackend.State.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServicesBackend
{
    /// <summary>One account's social state.</summary>
    private sealed class Social
    {
        /// <summary>Friends, with when they became friends (ms since 1970).</summary>
        public readonly Dictionary<string, long> Friends = new();
        /// <summary>The players this account asked to be friends, not answered yet.</summary>
        public readonly HashSet<string> Requested = new();
        public readonly HashSet<string> Blocked = new();
        /// <summary>Friends asking to join this player's game (sender, when), and friends inviting it to theirs.</summary>
        public readonly List<(string sender, long time)> JoinRequests = new();
        public readonly List<string> Invitations = new();
        /// <summary>The status the player's game last sent of itself (null until it sends one).</summary>
        public JObject Status;
    }

    /// <summary>Seconds before the game polls its friend state again.</summary>
    public const int PollSeconds = 5;

    private static readonly object gate = new();
    private static readonly Dictionary<string, Social> socials = new();
    private static readonly List<string> bugReports = new();
    private static string url;

    /// <summary>The bug reports filed (their JSON), in order.</summary>
    public static List<string> BugReports { get { lock (gate) return new List<string>(bugReports); } }

    /// <summary>Starts the server (once) and returns its root URL, ending with a slash.</summary>
    public static string Start()
    {
        lock (gate)
        {
            return url ??= LocalServer.Start("GAME_SERVICES_PORT", "GameServicesBackend", Answer);
        }
    }

    /// <summary>An operation posted, for the caller its session's token names (401 without).</summary>
    private static object Answer(HttpListenerRequest request, string body, ref int status)
    {
        string header = request.Headers["Authorization"];
        GameBackend.Account caller = header != null && header.StartsWith("Bearer ") ? GameBackend.AccountOf(header.Substring(7)) : null;
        if (caller == null) { status = 401; return "not signed in"; }
        lock (gate)
        {
            object answer = Answer(request.Url.AbsolutePath.Trim('/'), caller.Id, body.Length > 0 ? JObject.Parse(body) : new JObject(), ref status);
            SaveState();
            return answer;
        }
    }

    private static Social Of(string id) => socials.TryGetValue(id, out Social social) ? social : socials[id] = new Social();

    private static long Now() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    private static object Answer(string operation, string me, JObject args, ref int status)
    {
        string friendId = (string)args["friendId"];
        Social mine = Of(me);
        switch (operation)
        {
            case "getFriendsList":
                return FriendState(me, mine);
            case "setUserStatus":
                mine.Status = args["status"] is JValue { Type: JTokenType.String } sent && ((string)sent).Length > 0 ? JObject.Parse((string)sent) : null;
                return new { };
            case "getBlockedPlayers":
                return new { blockList = mine.Blocked.Select(id => new { key = id, targetUid = id, actionId = 0, name = id }) };
            case "generateLog":
                bugReports.Add(args.ToString(Formatting.None));
                return new { body = new { reportId = bugReports.Count.ToString() } };
        }
        if (string.IsNullOrEmpty(friendId) || friendId == me || GameBackend.FindAccount(friendId) == null)
        {
            status = 404;
            return "no such player";
        }
        Social theirs = Of(friendId);
        switch (operation)
        {
            case "addFriend":
                if (mine.Blocked.Contains(friendId) || theirs.Blocked.Contains(me)) { status = 403; return "blocked"; }
                if (theirs.Requested.Remove(me))
                    mine.Friends[friendId] = theirs.Friends[me] = Now();
                else if (!mine.Friends.ContainsKey(friendId))
                    mine.Requested.Add(friendId);
                return new { };
            case "removeFriend":
                mine.Friends.Remove(friendId);
                theirs.Friends.Remove(me);
                return new { };
            case "blockUser":
                mine.Blocked.Add(friendId);
                mine.Friends.Remove(friendId);
                theirs.Friends.Remove(me);
                mine.Requested.Remove(friendId);
                theirs.Requested.Remove(me);
                return new { };
            case "denyJoinRequest":
                mine.JoinRequests.RemoveAll(r => r.sender == friendId);
                return new { };
            case "denyInvite":
                mine.Invitations.Remove(friendId);
                return new { };
            case "friendInvite":
            case "friendJoinRequest":
                if (!mine.Friends.ContainsKey(friendId)) { status = 403; return "not a friend"; }
                if (operation == "friendInvite") theirs.Invitations.Add(me);
                else theirs.JoinRequests.Add((me, Now()));
                return new { };
            default:
                status = 404;
                return "no such operation";
        }
    }

    /// <summary>
    /// An account's name: the nickname of a gift it gave (the gift's giftFrom, which the game's backend keeps with the
    /// gifts of the accounts here, with no time: of the accounts here, in the order they came, the last it gave a gift
    /// to, and of that account's gifts from it the last), else its id (the game sends its name with nothing else).
    /// </summary>
    private static string Name(string id) =>
        socials.Keys.Select(GameBackend.FindAccount).Where(account => account != null).SelectMany(account => GameBackend.GiftsOf(account).Values)
            .LastOrDefault(gift => gift.From == id && !string.IsNullOrEmpty(gift.FromName))?.FromName ?? id;

    /// <summary>
    /// A friend as the game's FriendData reads it: signed in on the backend, the status their game last sent (online, or
    /// in a game with its room: code, language, map, whether a friend must ask to join), else online; signed out, offline.
    /// </summary>
    private static object Friend(string id, long friendedAt)
    {
        JObject status = GameBackend.IsSignedIn(id) ? Of(id).Status ?? new JObject { ["status"] = 1 } : new JObject { ["status"] = 0 };
        return new
        {
            friendId = id, friendName = Name(id), status = (int?)status["status"] ?? 0, allowState = (int?)status["allowState"] ?? 1, friendedAt,
            metadata = new { roomCode = (string)status["roomCode"] ?? "", roomLanguage = (string)status["roomLanguage"] ?? "", mapName = (string)status["mapName"] ?? "", denyRoomJoin = (bool?)status["denyRoomJoin"] ?? false },
        };
    }

    /// <summary>The caller's friend state, as the game's FriendsList reads it (a friend is online while signed in on the backend).</summary>
    private static object FriendState(string me, Social mine)
    {
        object Request(string from, string to) { string other = from == me ? to : from; return new { friendId = other, friendName = Name(other), requestStatus = 0, from, to }; }
        return new
        {
            id = me,
            friends = mine.Friends.Select(f => Friend(f.Key, f.Value)),
            friendRequests = new
            {
                pendingRequests = mine.Requested.Select(to => Request(me, to)),
                receivedRequests = socials.Where(s => s.Value.Requested.Contains(me)).Select(s => Request(s.Key, me)),
            },
            joinRequests = mine.JoinRequests.Select(r => new { r.sender, timestamp = r.time.ToString() }),
            invitations = mine.Invitations.Select(id => new { friendId = id, friendName = Name(id) }),
            chats = new { },
            // The gifts given to the player (kept by the game's backend, which opens them), by unlockable.
            gifts = GameBackend.GiftsOf(GameBackend.FindAccount(me)).ToDictionary(g => g.Key, g => new
            {
                senderFid = g.Value.From, giftBoxId = g.Value.BoxId, giftFrom = g.Value.FromName, giftMessage = g.Value.Message, giftOpenedAt = g.Value.OpenedAt,
            }),
            nextPoll = PollSeconds,
            chatPoll = PollSeconds,
        };
    }
}
