using UnityEngine;

/// <summary>
/// The monster that appears once it has been fed enough; its animator plays its "Spawn" on appearing.
/// </summary>
public class AppearFeedMonster : MonoBehaviour
{
    public const string SpawnTrigger = "Spawn";
}
