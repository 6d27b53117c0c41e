using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Whether the minimap is open; Switch runs the action that fits.
/// </summary>
public class MiniMapState
{
    public bool Open;

    public MiniMapState(bool open) => Open = open;

    /// <summary>Runs whenClosed when the map closed, whenOpen (with the state and whether it is open) when it opened.</summary>
    public void Switch(Action whenClosed, Action<MiniMapState, bool> whenOpen)
    {
        if (Open) whenOpen?.Invoke(this, Open);
        else whenClosed?.Invoke();
    }
}

/// <summary>
/// The game's HUD: its kill button, its minimap (drawn by a renderer, dragged by a panel) and
/// its task section.
/// </summary>
public class GameHUD : MonoBehaviour
{
    public UICooldownButton KillButton;
    public Image miniMapRenderer;
    public Behaviour miniMapDraggablePanel;

    /// <summary>Raised when the minimap opens or closes: its state, and whether it is open.</summary>
    public event Action<MiniMapState, bool> OnMiniMapStateChanged;

    public bool MiniMapOpen { get; private set; }
    public bool TaskSectionShown { get; private set; } = true;

    private void Awake()
    {
        KillButton ??= Handlers.GameHandlers.PlayerHandlers.UIButtonFactory.CreateCooldownButton("HUD Kill", "Kill", null);
        KillButton.transform.SetParent(transform, false);
        if (miniMapRenderer == null)
        {
            var map = new GameObject("MiniMap", typeof(RectTransform));
            map.transform.SetParent(transform, false);
            // The map's picture is the drag panel's content (a child: the kill button's Update reads each
            // sibling's first child).
            var picture = new GameObject("MiniMap Renderer", typeof(RectTransform));
            picture.transform.SetParent(map.transform, false);
            miniMapRenderer = picture.AddComponent<Image>();
            miniMapDraggablePanel = map.AddComponent<ScrollRect>();
        }
    }

    public void SetMiniMapOpen(bool open)
    {
        MiniMapOpen = open;
        OnMiniMapStateChanged?.Invoke(new MiniMapState(open), open);
    }

    /// <summary>Shows the task section, or hides it (a dead player's tasks).</summary>
    public void ToggleTaskSection(bool hidden) => TaskSectionShown = !hidden;
}

public partial class Globals
{
    private static GameHUD hud;

    /// <summary>The game's HUD (made the first time it is asked for).</summary>
    public static GameHUD HUD => hud != null ? hud : hud = UnityEngine.Object.FindObjectOfType<GameHUD>() ?? new GameObject(nameof(GameHUD)).AddComponent<GameHUD>();

    /// <summary>The opacity the HUD's overlays are drawn with.</summary>
    public static float Opacity { get; private set; } = 1f;

    /// <summary>Draws the overlays at the opacity given (fully opaque by default).</summary>
    public static void SetOpacity(float opacity = 1f) => Opacity = Mathf.Clamp01(opacity);
}
