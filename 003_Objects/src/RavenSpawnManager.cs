using UnityEngine;

/// <summary>The ravens of a map's hunt, and the voice-over their hunt plays.</summary>
public class RavenSpawnManager : MonoBehaviour
{
    public AudioClip RavenVO;

    /// <summary>The ravens are out while the manager is on.</summary>
    public bool Active => isActiveAndEnabled;
}
