/// <summary>The local player as the client knows it: whose chat it follows, and what it interacts with.</summary>
public static partial class ClientSend
{
    public class LocalPlayerState
    {
        /// <summary>The name of the NPC (or player) the local player is talking with; null when none.</summary>
        public string FollowingPlayer;

        /// <summary>What the local player interacts with now; null when nothing.</summary>
        public EInteractionSlot? Interaction;
    }

    public static LocalPlayerState LocalPlayer { get; } = new LocalPlayerState();

    /// <summary>The local player's interaction becomes the slot's; false while it interacts with something else.</summary>
    public static bool OverrideInteraction(EInteractionSlot slot)
    {
        if (LocalPlayer.Interaction != null && LocalPlayer.Interaction != slot)
            return false;
        LocalPlayer.Interaction = slot;
        return true;
    }

    /// <summary>The local player stops interacting.</summary>
    public static void ReleaseInteraction() => LocalPlayer.Interaction = null;
}
