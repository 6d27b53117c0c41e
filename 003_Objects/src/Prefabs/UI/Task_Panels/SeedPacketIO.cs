using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>Marks a seed packet the player can grab (the gamepad finds it under the cursor).</summary>
    public class SeedPacketIO : MonoBehaviour
    {
    }
}
