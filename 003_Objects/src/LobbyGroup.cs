/// <summary>
/// The player's lobby group: whether it is in one (and connecting the group's voice chat for a
/// private room), the group's data and the filter it searched with last.
/// </summary>
public class LobbyGroup
{
    public class GroupData
    {
        /// <summary>The region the group plays in (its index in the regions).</summary>
        public int SelectedServerRegion;
    }

    public class GroupFilter
    {
        /// <summary>The matchmaking filter used (its index).</summary>
        public int Matchmaking;
    }

    public bool inGroup;
    public bool connectingVoiceChat;
    public GroupData data = new GroupData();
    public GroupFilter lastFilter = new GroupFilter();

    public bool IsInAGroup() => inGroup;

    public bool IsInGroupVcConnecting() => inGroup && connectingVoiceChat;

    public GroupData GetLocalGroupData() => data;

    public GroupFilter GetGroupLastFilterUsed() => lastFilter;
}
