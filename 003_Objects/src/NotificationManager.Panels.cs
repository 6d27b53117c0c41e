using System;
using System.Collections.Generic;

public static partial class NotificationManager
{
    /// <summary>Named notices the panels post (such as "Task3Done"), for whoever listens.</summary>
    public class NamedNotices
    {
        private readonly HashSet<string> posted = new HashSet<string>();

        public event Action<string> OnNotification;

        public void PostNotification(string name)
        {
            posted.Add(name);
            OnNotification?.Invoke(name);
        }

        /// <summary>Whether the notice was posted.</summary>
        public bool WasPosted(string name) => posted.Contains(name);
    }

    /// <summary>The game's named notices.</summary>
    public static readonly NamedNotices Singleton = new NamedNotices();
}
