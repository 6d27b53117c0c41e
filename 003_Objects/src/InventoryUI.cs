using UnityEngine;

/// <summary>The player's inventory screen (the one in the scene); it takes the gamepad when nothing else does.</summary>
public class InventoryUI : MonoBehaviour
{
    private static InventoryUI found;

    /// <summary>The inventory screen in the scene; none when there is none.</summary>
    public static InventoryUI Instance => found != null ? found : found = FindObjectOfType<InventoryUI>(true);
}
