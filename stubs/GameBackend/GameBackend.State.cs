// Stand-in for the game's backend server, the state it keeps as a server keeps it: the accounts (their wallets,
// stingers, unlockables, login bonus, flight pass progress, gifts and achievements), the terms accepted, the registered
// users, the reports, the game's database, the news and the flight pass's start, in a file under the persistent data
// path (GameBackend.json), read before the server's first use and written a moment after each request and call
// (LocalServer.Keep). The sessions are not kept: a restart ends them, and the game signs in again.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>What the file holds.</summary>
    private sealed class State
    {
        public Dictionary<string, Account> Accounts;
        public Dictionary<string, string> AcceptedTerms;
        public Dictionary<string, RegisteredUser> Users;
        public List<Report> Reports;
        public Dictionary<string, JArray> Database;
        public JObject News;
        public DateTime FlightPassStart;
    }

    static GameBackend() => LoadState();

    /// <summary>Reads the state the server kept (none before its first start).</summary>
    private static void LoadState()
    {
        if (LocalServer.Kept<State>("GameBackend.json") is not State state) return;
        foreach (var (id, account) in state.Accounts) accounts[id] = account;
        foreach (var (id, text) in state.AcceptedTerms) acceptedTerms[id] = text;
        foreach (var (id, user) in state.Users) registeredUsers[id] = user;
        reports.AddRange(state.Reports);
        foreach (var (key, values) in state.Database) database[key] = values;
        (news, flightPassStart) = (state.News, state.FlightPassStart);
    }

    /// <summary>Has the server's state written to its file.</summary>
    private static void SaveState() => LocalServer.Keep("GameBackend.json", gate, () => new State
    {
        Accounts = accounts, AcceptedTerms = acceptedTerms, Users = registeredUsers, Reports = reports, Database = database,
        News = news, FlightPassStart = flightPassStart,
    });
}
