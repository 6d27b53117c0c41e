using UnityEngine;

/// <summary>Starts the network match the player chose in the menu.</summary>
public class NetworkGameController : MonoBehaviour
{
    /// <summary>How the player chose to join: not yet, as host, by an invite or with random players.</summary>
    public enum ModeEnum
    {
        EMPTY,
        HOST,
        INVITE,
        RANDOM
    }
}
