using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The calls the minigame panels make on their helper: the selected item, the icon flash on a
/// swap, the helper's saved state and the end of the game, the controller navigation switch, and
/// the drag and crank points the gamepad moves with its key prompts.
/// </summary>
public partial class GamepadTaskHelper
{
    /// <summary>What the helper keeps of its game: whether it was finished.</summary>
    [Serializable]
    public class SaveData
    {
        public bool done;
    }

    /// <summary>The helper's kept state of its game.</summary>
    public SaveData saveData = new SaveData();

    [Header("Key prompts")]
    /// <summary>The prompt shown while the drag key is held.</summary>
    public Image primedKeyImage;

    /// <summary>The prompt shown while the drag key is up.</summary>
    public Image neutralKeyImage;

    /// <summary>The tint of the held prompt.</summary>
    public Color primedKeyColor = Color.white;

    /// <summary>Whether the gamepad drags now (the drag key is held).</summary>
    [NonSerialized] public bool isDrag;

    /// <summary>The item the gamepad has selected (set by the panel).</summary>
    public object GamepadSelectedItem { get; set; }

    /// <summary>The index of the selected item.</summary>
    public int SelectedIndex => GetCurrentIndex();

    /// <summary>The point the gamepad drags: the helper's cursor.</summary>
    public RectTransform DragTransform => cursor;

    /// <summary>The point the gamepad turns a crank with: the helper's cursor.</summary>
    public RectTransform CrankAnchor => cursor;

    /// <summary>The helper's cursor is kept in the frame: it goes under it, at its centre.</summary>
    public void UpdateGamepadMask(RectTransform frame)
    {
        if (cursor == null || frame == null) return;
        cursor.SetParent(frame, false);
        cursor.anchoredPosition = Vector2.zero;
        cursor.SetAsLastSibling();
    }

    private readonly List<GamepadCursorNavigation> navigationButtons = new List<GamepadCursorNavigation>();

    /// <summary>The navigations the helper moves through besides its own helpers.</summary>
    public IReadOnlyList<GamepadCursorNavigation> NavigationButtons => navigationButtons;

    /// <summary>The navigation joins the ones the helper moves through (once).</summary>
    public void AddNavigationButton(GamepadCursorNavigation navigation)
    {
        if (navigation != null && !navigationButtons.Contains(navigation))
            navigationButtons.Add(navigation);
    }

    /// <summary>Whether the helper is live (its object shows).</summary>
    public bool Exists() => this != null && isActiveAndEnabled;

    /// <summary>The gamepad cursor under the helper (none when it has none).</summary>
    public GamepadCursor gamepad => GetComponentInChildren<GamepadCursor>(true);

    /// <summary>The helpers of the panel's buttons, in order (the root list of the helper).</summary>
    public List<GamepadHelper> RootComponentList => gamepadHelpers;

    /// <summary>The panel's select hook gets the gamepad's selections; navigation starts at the first button.</summary>
    public void OnSetup(Action<int, GamepadHelper> onSelect)
    {
        SetGamepadActions(null, null, onSelect);
        Init();
    }

    /// <summary>Controller navigation on (the first item selected) or off (nothing highlighted).</summary>
    public void SetControllerNav(bool set)
    {
        SetNavigation(set);
        if (set) Init();
        else TurnOffAll();
    }

    /// <summary>The image flashes to the other of the two sprites and back.</summary>
    public IEnumerator SwitchIcon(Sprite[] sprites, Image image)
    {
        if (image == null || sprites == null || sprites.Length < 2) yield break;
        Sprite own = image.sprite;
        image.sprite = own == sprites[0] ? sprites[1] : sprites[0];
        yield return new WaitForSeconds(0.15f);
        image.sprite = own;
    }

    /// <summary>After the delay the helper's game ends: its panel's task counts and the panel closes.</summary>
    public IEnumerator FinishMiniTask(float delay)
    {
        saveData.done = true;
        yield return new WaitForSeconds(delay);
        TaskPanel panel = gamepadTask as TaskPanel ?? GetComponentInParent<TaskPanel>();
        if (panel != null) panel.FinishFromHelper();
        else gameObject.SetActive(false);
    }
}
