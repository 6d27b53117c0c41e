using System.Collections.Generic;
using Managers;

/// <summary>The keys of a report's user data.</summary>
public static class ReportAction
{
    /// <summary>The reported player's user id.</summary>
    public const string userId = "userId";
}

/// <summary>The data of the player that a report is being made about, and the filing of the report.</summary>
public static class RecordingSystem
{
    /// <summary>What is known of the player a report is about.</summary>
    public class RecordData
    {
        public Dictionary<string, string> userData;
    }

    public static RecordData CurrentRecordData { get; } = new RecordData();

    /// <summary>Takes the player a report would be about.</summary>
    public static void Record(string reportedUserId) =>
        CurrentRecordData.userData = new Dictionary<string, string> { { global::ReportAction.userId, reportedUserId } };

    /// <summary>
    /// Files the report of the recorded player, made from the source; when the reporter logs out
    /// with it, the record is cleared.
    /// </summary>
    public static void ReportAction(string source, bool isLogOut = false)
    {
        if (CurrentRecordData.userData == null || !CurrentRecordData.userData.TryGetValue(global::ReportAction.userId, out string reported))
            return;
        _ = PlayerManager.ReportPlayer(PlayerManager.Instance.myID, reported, source, string.Empty);
        if (isLogOut)
            CurrentRecordData.userData = null;
    }
}
