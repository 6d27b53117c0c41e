// Stand-in for Firebase Auth, as the game's sign-in server on this machine: signing in with an email
// signs in the local player under it (a new address makes a new account, a known one needs its
// password); there is no mail service, so a verification mail sent counts as verified, and a
// password reset mail is sent only to an address that has an account.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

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
        internal string password;

        public string UserId { get; internal set; }
        public string Email { get; internal set; }
        public string DisplayName { get; internal set; }
        public bool IsEmailVerified { get; internal set; }

        public Task SendEmailVerificationAsync()
        {
            IsEmailVerified = true;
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
        private readonly Dictionary<string, FirebaseUser> users = new Dictionary<string, FirebaseUser>();
        private int madeUsers;

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser { get; private set; }

        public Task<AuthResult> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (users.TryGetValue(email, out FirebaseUser user) && user.password != password)
                return Task.FromException<AuthResult>(new FirebaseException((int)AuthError.WrongPassword, "The password is invalid."));
            return Task.FromResult(SignIn(user ?? Add(email, password)));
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
                return Task.FromException(new FirebaseException((int)AuthError.UserNotFound, "There is no user record corresponding to this identifier."));
            return Task.CompletedTask;
        }

        public void SignOut() => CurrentUser = null;

        /// <summary>Deletes the account of this user id (signing it out): its address can then make a new one.</summary>
        internal void Delete(string userId)
        {
            foreach (var pair in users) if (pair.Value.UserId == userId) { users.Remove(pair.Key); break; }
            if (CurrentUser?.UserId == userId) SignOut();
        }

        private FirebaseUser Add(string email, string password) => users[email] = new FirebaseUser
        {
            UserId = "local-" + ++madeUsers,
            Email = email,
            password = password
        };

        private AuthResult SignIn(FirebaseUser user)
        {
            CurrentUser = user;
            return new AuthResult { User = user };
        }
    }
}
