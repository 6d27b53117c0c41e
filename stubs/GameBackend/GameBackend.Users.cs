// Stand-in for the game's backend server, its account register (the `users` route): the users who signed up with
// their email, each registered once by their sign-in's user id, answered with the register's state and a token.
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>A user registered by email sign-up: the sign-in's user id, the address and the names given.</summary>
    public sealed class RegisteredUser
    {
        public string UserId, Email, NickName, FirstName, LastName, Token;
    }

    /// <summary>The registered users, by their sign-in's user id.</summary>
    private static readonly Dictionary<string, RegisteredUser> registeredUsers = new();

    /// <summary>The registered user of this sign-in's user id (null when there is none).</summary>
    public static RegisteredUser FindUser(string userId)
    {
        lock (gate) return userId != null && registeredUsers.TryGetValue(userId, out RegisteredUser user) ? user : null;
    }

    /// <summary>POST users: registers the user posted (SUCCESS), or finds it registered already; its token either way.</summary>
    private static object Users(HttpListenerRequest request, string body, ref int status)
    {
        JObject posted = request.HttpMethod == "POST" && body.Length > 0 ? JObject.Parse(body) : null;
        string userId = (string)posted?["UserID"];
        if (string.IsNullOrEmpty(userId))
        {
            status = 400;
            return "no user";
        }
        string state = registeredUsers.TryGetValue(userId, out RegisteredUser user) ? "SUCCESS_USER_ALREADY_REGISTERED" : "SUCCESS";
        user ??= registeredUsers[userId] = new RegisteredUser
        {
            UserId = userId, Email = (string)posted["Email"], NickName = (string)posted["NickName"],
            FirstName = (string)posted["FirstName"], LastName = (string)posted["LastName"], Token = Guid.NewGuid().ToString("N"),
        };
        return new { isSuccess = true, state, token = user.Token };
    }
}
