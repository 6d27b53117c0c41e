using UnityEngine;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The small helpers of the minigame panels: whether the game still runs, passing it, the overlap
/// of two rects and what the pointer is over.
/// </summary>
public abstract partial class TaskPanel
{
    // A passed game closes within the default delay (after one physics step); until then the game
    // no longer runs and is not passed again.
    private const float PASS_CLOSE_WINDOW = DEFAULT_CLOSE_DELAY + 0.5f;
    private float passedAt = float.NegativeInfinity;

    /// <summary>Whether the panel's game runs: the panel is open, not closing and not just passed.</summary>
    protected bool TaskActive() => isActiveAndEnabled && !IsClosing() && Time.time - passedAt >= PASS_CLOSE_WINDOW;

    /// <summary>The game is won: the task counts and the panel closes (once).</summary>
    protected void PassTask()
    {
        if (Time.time - passedAt < PASS_CLOSE_WINDOW) return;
        passedAt = Time.time;
        CompleteAndClose();
    }

    /// <summary>The slot the treasure of the treasure panels is hidden in this game.</summary>
    public static int Treasure;

    /// <summary>How full the panel's progress starts (per cent), and the seconds its countdown gives.</summary>
    protected float _fillnAmount;
    protected float _taskCountDown;

    /// <summary>Whether the panel's game is won.</summary>
    protected bool isComplete => complete;

    /// <summary>The value's place between fromMin and fromMax, carried to the same place between toMin and toMax.</summary>
    protected static float Remap(float fromMin, float fromMax, float toMin, float toMax, float value) =>
        Mathf.Approximately(fromMax, fromMin) ? toMin : toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);

    /// <summary>Ends the panel's task for the panel's game.</summary>
    public class PanelTaskManager
    {
        private readonly TaskPanel panel;

        public PanelTaskManager(TaskPanel panel) => this.panel = panel;

        /// <summary>The task ends won: it counts and the panel closes.</summary>
        public void RequestEndTaskSuccess() => panel.PassTask();
    }

    private PanelTaskManager panelTaskManager;

    /// <summary>Ends the panel's task.</summary>
    protected PanelTaskManager taskManager => panelTaskManager ??= new PanelTaskManager(this);

    /// <summary>Set while the panel takes no input (a move is being played out).</summary>
    protected bool isLocked;

    /// <summary>The panel's game is done: the task counts and the panel closes.</summary>
    protected void TaskDone() => PassTask();

    /// <summary>The panel's gamepad helper ends the game: the task counts and the panel closes.</summary>
    public void FinishFromHelper() => PassTask();

    /// <summary>The outcome of a move is being checked: the panel takes no input until the check closes.</summary>
    protected void StartSuccessFailCheck() => GameCanvas.interactable = false;

    /// <summary>The check of a move is over: the panel takes input again.</summary>
    protected void CloseSuccessFailCheck() => GameCanvas.interactable = true;

    /// <summary>The game ended: won, the task counts and the panel closes; lost, the panel closes as failed.</summary>
    protected void OnGameEnded(bool won)
    {
        CloseSuccessFailCheck();
        if (won) PassTask();
        else FailAndClose();
    }

    /// <summary>Whether the two rects overlap on screen.</summary>
    protected static bool RectAABB2D(RectTransform a, RectTransform b) => RectAABB2D(a, b, out _, 0f);

    /// <summary>
    /// Whether the two rects overlap on screen, each grown on every side by the margin (a share of its size);
    /// the overlap is given in world units.
    /// </summary>
    protected static bool RectAABB2D(RectTransform a, RectTransform b, out Rect intersection, float margin = 0f)
    {
        intersection = default;
        if (a == null || b == null) return false;

        Rect first = WorldRect(a, margin);
        Rect second = WorldRect(b, margin);

        float xMin = Mathf.Max(first.xMin, second.xMin);
        float yMin = Mathf.Max(first.yMin, second.yMin);
        float xMax = Mathf.Min(first.xMax, second.xMax);
        float yMax = Mathf.Min(first.yMax, second.yMax);
        if (xMax < xMin || yMax < yMin) return false;

        intersection = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
        return true;
    }

    /// <summary>
    /// What the pointer (the gamepad cursor when one is live, the mouse otherwise) is over in the
    /// frame: the 2D collider there, its rect, and the pointer's world position.
    /// </summary>
    protected void Get2DHits(RectTransform frame, Canvas panelCanvas, out RectTransform picked, out Vector2 worldPoint, out Collider2D hit)
    {
        picked = null;
        hit = null;
        worldPoint = default;
        if (frame == null) return;

        GamepadCursor cursor = GamepadCursor.Instance;
        Vector2 screenPoint = cursor != null && cursor.isOnGamepad ? cursor.CursorPosition : (Vector2)Input.mousePosition;
        Camera camera = panelCanvas == null || panelCanvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : panelCanvas.worldCamera;

        if (!RectTransformUtility.ScreenPointToWorldPointInRectangle(frame, screenPoint, camera, out Vector3 world)) return;
        worldPoint = world;

        hit = Physics2D.OverlapPoint(worldPoint);
        if (hit != null) picked = hit.transform as RectTransform;
    }

    private static Rect WorldRect(RectTransform rect, float margin)
    {
        var corners = new Vector3[4];
        rect.GetWorldCorners(corners);
        var world = Rect.MinMaxRect(corners[0].x, corners[0].y, corners[2].x, corners[2].y);
        float growX = world.width * margin;
        float growY = world.height * margin;
        return Rect.MinMaxRect(world.xMin - growX, world.yMin - growY, world.xMax + growX, world.yMax + growY);
    }
}
