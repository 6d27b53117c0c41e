// Stand-in for Firebase Auth, as the game's sign-in server on this machine: signing in with an email
// signs in the local player under its account (an address nobody registered is refused, a known one
// needs its password); there is no mail service, so a verification mail sent logs its link, a route of
// the sign-in server on this machine (127.0.0.1, a free port), and the address is verified once the
// link is followed; a password reset mail is sent only to an address that has an account. The accounts are kept as the
// game backend stand-in keeps its state: in a file under the persistent data path (FirebaseAuth.json), read at the
// first use and written a moment after each change (LocalServer.Keep), so an account outlives a restart.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public int ErrorCode { get; }
        public FirebaseException(int errorCode, string message) : base(message) => ErrorCode = errorCode;
    }
}

namespace Firebase.Auth
{
    public enum AuthError
    {
        WrongPassword = 12,
        EmailAlreadyInUse = 8,
        UserNotFound = 14
    }

    public sealed class FirebaseUser
    {
        [JsonProperty] internal string password;

        [JsonProperty] public string UserId { get; internal set; }
        [JsonProperty] public string Email { get; internal set; }
        [JsonProperty] public string DisplayName { get; internal set; }
        [JsonProperty] public bool IsEmailVerified { get; internal set; }

        public Task SendEmailVerificationAsync()
        {
            FirebaseAuth.DefaultInstance.SendVerificationMail(this);
            return Task.CompletedTask;
        }

        public Task ReloadAsync() => Task.CompletedTask;

        public Task<string> TokenAsync(bool forceRefresh) => Task.FromResult("local-token-" + UserId);
    }

    public sealed class AuthResult
    {
        public FirebaseUser User { get; internal set; }
    }

    public sealed class FirebaseAuth
    {
        private const string NoUserRecord = "There is no user record corresponding to this identifier.";

        private readonly Dictionary<string, FirebaseUser> users = new Dictionary<string, FirebaseUser>();
        private int madeUsers;
        /// <summary>The users whose verification mails are out, by their link's code.</summary>
        private readonly Dictionary<string, FirebaseUser> verificationCodes = new Dictionary<string, FirebaseUser>();
        private HttpListener linkServer;
        private string linkServerUrl;

        /// <summary>What the file holds: the accounts by address, and how many were made.</summary>
        private sealed class State
        {
            public Dictionary<string, FirebaseUser> Users;
            public int MadeUsers;
        }

        /// <summary>Reads the accounts kept (none before the first was made).</summary>
        public FirebaseAuth()
        {
            if (LocalServer.Kept<State>("FirebaseAuth.json") is State state) (users, madeUsers) = (state.Users, state.MadeUsers);
        }

        /// <summary>Has the accounts written to their file.</summary>
        private void SaveState() => LocalServer.Keep("FirebaseAuth.json", users, () => new State { Users = users, MadeUsers = madeUsers });

        /// <summary>The service (a restart makes it again, from the accounts kept).</summary>
        public static FirebaseAuth DefaultInstance { get; private set; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<AuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (!users.TryGetValue(email, out FirebaseUser user))
                return Task.FromException<AuthResult>(new FirebaseException((int)AuthError.UserNotFound, NoUserRecord));
            if (user.password != password)
                return Task.FromException<AuthResult>(new FirebaseException((int)AuthError.WrongPassword, "The password is invalid."));
            return Task.FromResult(SignIn(user));
        }

        public Task<AuthResult> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            if (users.ContainsKey(email))
                return Task.FromException<AuthResult>(new FirebaseException((int)AuthError.EmailAlreadyInUse, "The email address is already in use by another account."));
            return Task.FromResult(SignIn(Add(email, password)));
        }

        public Task SendPasswordResetEmailAsync(string email)
        {
            if (!users.ContainsKey(email))
                return Task.FromException(new FirebaseException((int)AuthError.UserNotFound, NoUserRecord));
            return Task.CompletedTask;
        }

        /// <summary>The user's verification mail: its link (a new code each mail) is logged; following it verifies the address.</summary>
        internal void SendVerificationMail(FirebaseUser user)
        {
            string code = Guid.NewGuid().ToString("N");
            lock (verificationCodes) verificationCodes[code] = user;
            UnityEngine.Debug.Log($"[Firebase Auth] Verification mail to {user.Email}: {LinkServer()}__/auth/action?mode=verifyEmail&oobCode={code}");
        }

        /// <summary>The root URL of the server the mails' links lead to, started on the first mail.</summary>
        private string LinkServer()
        {
            lock (verificationCodes)
            {
                if (linkServer != null) return linkServerUrl;
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                linkServerUrl = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
                free.Stop();
                linkServer = new HttpListener();
                linkServer.Prefixes.Add(linkServerUrl);
                linkServer.Start();
                new Thread(ServeLinks) { IsBackground = true, Name = "FirebaseAuthLinks" }.Start();
                return linkServerUrl;
            }
        }

        /// <summary>A link followed: a known code verifies its user's address (once); any other is refused.</summary>
        private void ServeLinks()
        {
            while (true)
            {
                HttpListenerContext context = linkServer.GetContext();
                bool verified = false;
                lock (verificationCodes)
                    if (context.Request.QueryString["mode"] == "verifyEmail" && verificationCodes.Remove(context.Request.QueryString["oobCode"] ?? "", out FirebaseUser user))
                        verified = user.IsEmailVerified = true;
                if (verified) SaveState();
                byte[] answer = Encoding.UTF8.GetBytes(verified ? "Your email has been verified" : "The action code is invalid.");
                context.Response.StatusCode = verified ? 200 : 400;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void SignOut() => CurrentUser = null;

        /// <summary>Deletes the account of this user id (signing it out): its address can then make a new one.</summary>
        internal void Delete(string userId)
        {
            lock (users) foreach (var pair in users) if (pair.Value.UserId == userId) { users.Remove(pair.Key); break; }
            SaveState();
            if (CurrentUser?.UserId == userId) SignOut();
        }

        private FirebaseUser Add(string email, string password)
        {
            lock (users) users[email] = new FirebaseUser { UserId = "local-" + ++madeUsers, Email = email, password = password };
            SaveState();
            return users[email];
        }

        private AuthResult SignIn(FirebaseUser user)
        {
            CurrentUser = user;
            return new AuthResult { User = user };
        }
    }
}
