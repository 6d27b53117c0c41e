using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gamepad's cursor as the panels share it: the panels that want the cursor (the last one pushed has it),
/// the gamepad in use, and the objects near the local player the gamepad can act on.
/// </summary>
public partial class GamepadManager
{
    private static GamepadManager instance;

    /// <summary>The scene's gamepad manager, made on first use.</summary>
    public static GamepadManager _instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GamepadManager>();
                if (instance == null)
                    instance = new GameObject(nameof(GamepadManager)).AddComponent<GamepadManager>();
            }
            return instance;
        }
    }

    /// <summary>What the gamepad can search for near the local player.</summary>
    public enum SearchType
    {
        Tasks
    }

    /// <summary>The gamepad in use (its place in Gamepad.all).</summary>
    public int index;

    /// <summary>Above 0 when the last interaction was a press (drops then fire on the press, else on the release).</summary>
    public int lastKnownInteract;

    /// <summary>How far (world units) from the local player the gamepad's search reaches.</summary>
    [SerializeField] private float searchRange = 3f;

    private readonly List<(object owner, int priority)> cursorActions = new List<(object owner, int priority)>();

    /// <summary>The image of the cursor in use, or null.</summary>
    public Image currentCursor => GamepadCursor.Instance != null ? GamepadCursor.Instance.GetComponentInChildren<Image>() : null;

    /// <summary>The owner that has the cursor now: the one pushed last with the highest priority; null when none.</summary>
    public object CurrentCursorAction => cursorActions.Count == 0 ? null
        : cursorActions.Select((action, order) => (action, order)).OrderBy(a => a.action.priority).ThenBy(a => a.order).Last().action.owner;

    /// <summary>The owner (a panel, while it is active) wants the cursor, at the priority given.</summary>
    public void PushCursorAction(bool active, object owner, int priority = 0)
    {
        cursorActions.RemoveAll(a => a.owner == owner);
        if (active)
            cursorActions.Add((owner, priority));
    }

    /// <summary>The owner no longer wants the cursor.</summary>
    public void PopCursorAction(object owner) => cursorActions.RemoveAll(a => a.owner == owner);

    /// <summary>
    /// Hands the objects of the type within reach of the local player to found (nearest first); found is
    /// not called when there are none.
    /// </summary>
    public void GetObjectsInRange(SearchType type, Action<GameObject[]> found)
    {
        var player = Handlers.GameHandlers.PlayerHandlers.PlayableEntity.Instance;
        if (player == null) return;
        Vector3 from = player.transform.position;
        GameObject[] inRange = GameObject.FindGameObjectsWithTag(TagOf(type))
            .Where(o => Vector3.Distance(o.transform.position, from) <= searchRange)
            .OrderBy(o => Vector3.Distance(o.transform.position, from))
            .ToArray();
        if (inRange.Length > 0)
            found(inRange);
    }

    // The tag the objects of a search type carry.
    private static string TagOf(SearchType type) => type == SearchType.Tasks ? "Task" : type.ToString();
}
