using System.Collections;
using Objects;
using Velnodex.Friends;

/// <summary>
/// What is pending in the player's friend state (from the friend manager's last poll): friend
/// requests received, friend requests sent and waiting, players asking to join the lobby, and
/// invites to other lobbies.
/// </summary>
public static class FriendsManager
{
    private static FriendsList State => FriendManager.Instance != null ? FriendManager.Instance.friendsList : null;

    private static bool Any(ICollection items) => items != null && items.Count > 0;

    /// <summary>Whether another player asked to be the player's friend.</summary>
    public static bool HasAnyFriendshipRequest() => Any(State?.friendRequests?.receivedRequests);

    /// <summary>Whether a friend request the player sent is still waiting.</summary>
    public static bool HasAnyFriendshipInvite() => Any(State?.friendRequests?.pendingRequests);

    /// <summary>Whether a player asked to join the player's lobby.</summary>
    public static bool hasPendingLobbyRequest() => Any(State?.joinRequests);

    /// <summary>Whether the player was invited to another lobby.</summary>
    public static bool hasPendingInvitesLobbies() => Any(State?.invitations);
}
