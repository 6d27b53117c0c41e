using UnityEngine;

/// <summary>The debug build's log popup (present only where the scene has one): counts the oddities it is told of.</summary>
public class DebugLogPopup : MonoBehaviour
{
    /// <summary>The scene's popup, or null when there is none.</summary>
    public static DebugLogPopup Instance { get; private set; }

    /// <summary>How many projectiles broke.</summary>
    public int BrokenProjectiles { get; private set; }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }

    /// <summary>A projectile broke: counted and logged.</summary>
    public void BrokenProjectile()
    {
        BrokenProjectiles++;
        Debug.Log($"[DebugLogPopup] broken projectiles: {BrokenProjectiles}");
    }
}
