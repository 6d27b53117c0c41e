using UnityEngine;

/// <summary>The colours the UI is drawn in.</summary>
public class ColorPaletteManager : MonoBehaviour
{
    public static ColorPaletteManager instance;

    [SerializeField] private Color white = Color.white;

    private void Awake() => instance = this;

    public Color GetWhiteColor() => white;
}
