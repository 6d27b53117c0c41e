namespace Managers
{
    /// <summary>
    /// The player's sign-in on the level's terminals: signing in opens the login (the terminal
    /// then awaits a username), and the player logs in with a name or as a guest.
    /// </summary>
    public class UserData
    {
        public static readonly UserData Instance = new UserData();

        private bool loginInit;
        private bool loggedIn;

        public string UserName { get; private set; }

        public bool IsGuest { get; private set; }

        /// <summary>Opens the login.</summary>
        public void SignIn() => loginInit = true;

        public bool GetIsLoginInit() => loginInit;

        public bool GetIsLoggedIn() => loggedIn;

        /// <summary>Logs in under the name given.</summary>
        public void LogIn(string userName)
        {
            UserName = userName;
            IsGuest = false;
            loggedIn = true;
        }

        /// <summary>Logs in as a guest.</summary>
        public void StartGuestSession()
        {
            UserName = "Guest";
            IsGuest = true;
            loggedIn = true;
        }
    }
}
