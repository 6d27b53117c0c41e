using Photon.Pun;

/// <summary>The local player's network object: its view, and whether the player hosts the room.</summary>
public class LocalPlayerNetworking : MonoBehaviourPun
{
    private static LocalPlayerNetworking found;

    /// <summary>The local player's network object in the scene.</summary>
    public static LocalPlayerNetworking instance => found != null ? found : found = FindObjectOfType<LocalPlayerNetworking>();

    /// <summary>Whether the local player hosts the room.</summary>
    public bool isMasterClient => PhotonNetwork.IsMasterClient;

    private void Awake() => found = this;
}
