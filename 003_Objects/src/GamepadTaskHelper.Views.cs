using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The panel's helpers seen from where the selection stands: the nearest helper in each
/// direction, and highlighting the helper a move lands on.
/// </summary>
public partial class GamepadTaskHelper
{
    private static readonly GamepadDirection[] ViewDirections =
        { GamepadDirection.UP, GamepadDirection.DOWN, GamepadDirection.LEFT, GamepadDirection.RIGHT };

    /// <summary>The helper the selection stands on: the selected object's, else the current one.</summary>
    private GameObject CurrentView()
    {
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        if (selected != null && gamepadHelpers.Exists(h => h != null && h.gameObject == selected))
            return selected;
        return currentIndex >= 0 && currentIndex < gamepadHelpers.Count && gamepadHelpers[currentIndex] != null
            ? gamepadHelpers[currentIndex].gameObject
            : null;
    }

    private static Vector2 DirectionVector(GamepadDirection direction) => direction switch
    {
        GamepadDirection.UP => Vector2.up,
        GamepadDirection.DOWN => Vector2.down,
        GamepadDirection.LEFT => Vector2.left,
        GamepadDirection.RIGHT => Vector2.right,
        _ => Vector2.zero
    };

    /// <summary>
    /// The nearest active helper lying in the direction from the current one (more along that
    /// axis than across it), or null.
    /// </summary>
    public GameObject GetGameObject(GamepadDirection direction)
    {
        GameObject current = CurrentView();
        Vector2 axis = DirectionVector(direction);
        if (current == null || axis == Vector2.zero)
            return null;

        Vector2 from = current.transform.position;
        GameObject nearest = null;
        float nearestDistance = float.MaxValue;
        foreach (GamepadHelper helper in gamepadHelpers)
        {
            if (helper == null || helper.gameObject == current || !helper.gameObject.activeInHierarchy)
                continue;
            Vector2 offset = (Vector2)helper.transform.position - from;
            float along = Vector2.Dot(offset, axis);
            if (along <= 0 || along < Mathf.Abs(offset.x * axis.y - offset.y * axis.x))
                continue;
            if (offset.magnitude < nearestDistance)
            {
                nearestDistance = offset.magnitude;
                nearest = helper.gameObject;
            }
        }
        return nearest;
    }

    /// <summary>The helper reached by each direction a move can go in from the current one.</summary>
    public Dictionary<GamepadDirection, GameObject> GetGameObjects()
    {
        var views = new Dictionary<GamepadDirection, GameObject>();
        foreach (GamepadDirection direction in ViewDirections)
        {
            GameObject view = GetGameObject(direction);
            if (view != null)
                views[direction] = view;
        }
        return views;
    }

    /// <summary>The direction the (first) gamepad's left stick points in.</summary>
    public Vector2 GetDirection() => GetDirectionPlayer1();

    /// <summary>The helper on the object becomes the current one and alone is highlighted.</summary>
    public void HightlightLocation(GameObject location)
    {
        int index = location == null ? -1 : gamepadHelpers.FindIndex(h => h != null && h.gameObject == location);
        if (index < 0)
            return;
        if (currentIndex >= 0 && currentIndex < gamepadHelpers.Count && gamepadHelpers[currentIndex] != null)
            gamepadHelpers[currentIndex].ResetHighlight();
        currentIndex = index;
        gamepadHelpers[index].TurnHighlight(true);
    }
}
