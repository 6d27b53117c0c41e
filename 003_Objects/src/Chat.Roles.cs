using System.Collections.Generic;

public partial class Chat
{
    /// <summary>The short notifications shown over the chat, and the notifications by category.</summary>
    public static readonly List<string> ShortNotifications = new List<string>();
    public static readonly List<(string category, string text)> Notifications = new List<(string, string)>();

    public static void ShortNotification(string text) => ShortNotifications.Add(text);

    public static void AddNotification(string category, string text) => Notifications.Add((category, text));
}
