using Objects;

/// <summary>The PlayFab title's data the menu reads.</summary>
public static class PlayFabHelpers
{
    /// <summary>The title's announcement, set when the title data is loaded; null while there is none.</summary>
    public static Announcements AnnouncementsData;

    public static bool TryGetAnnouncementsData(out Announcements announcements)
    {
        announcements = AnnouncementsData;
        return announcements != null;
    }
}
