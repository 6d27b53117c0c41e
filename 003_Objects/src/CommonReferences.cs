using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Images a button shares with its cooldown parts, and counters the task panels keep across the scene.
/// </summary>
public class CommonReferences : MonoBehaviour
{
    public static int unlockPosGained;
    public static int waterPumpTasksDone;

    public Image TopLayerImage;
    public Image[] BackgroundImages;
}
