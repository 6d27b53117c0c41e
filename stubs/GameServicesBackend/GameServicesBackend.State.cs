// Stand-in for the game's services backend, the state it keeps as a server keeps it: each account's friends, friend
// requests, blocks, join requests and invites, and the bug reports filed, in a file under the persistent data path
// (GameServicesBackend.json), read before the server's first use and written a moment after each operation
// (LocalServer.Keep).
using System.Collections.Generic;

public static partial class GameServicesBackend
{
    /// <summary>What the file holds.</summary>
    private sealed class State
    {
        public Dictionary<string, Social> Socials;
        public List<string> BugReports;
    }

    static GameServicesBackend() => LoadState();

    /// <summary>Reads the state the server kept (none before its first start).</summary>
    private static void LoadState()
    {
        if (LocalServer.Kept<State>("GameServicesBackend.json") is not State state) return;
        foreach (var (id, social) in state.Socials) socials[id] = social;
        bugReports.AddRange(state.BugReports);
    }

    /// <summary>Has the server's state written to its file.</summary>
    private static void SaveState() => LocalServer.Keep("GameServicesBackend.json", gate, () => new State { Socials = socials, BugReports = bugReports });
}
