using UnityEngine;

/// <summary>
/// The telescope's task panel, set on GodzillaManager from the scene.
/// </summary>
public class Telescope_IO : MonoBehaviour
{
}
