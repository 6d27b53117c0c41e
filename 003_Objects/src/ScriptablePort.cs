using UnityEngine;

/// <summary>
/// A port ability asset: the icon its cooldown button shows, the colour of its READY text and the
/// play speed of its visual.
/// </summary>
public class ScriptablePort : ScriptableObject
{
    public Sprite Image;
    public Color readyColor = Color.white;
    public float timeScale = 1f;
}
