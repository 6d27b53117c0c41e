using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A button's gamepad links: the buttons the gamepad may move to from it. Moving goes to the first
/// linked button that is showing.
/// </summary>
public class GamepadButtonNavigation : MonoBehaviour
{
    /// <summary>The buttons the gamepad may move to from this one.</summary>
    public List<GamepadButtonNavigation> buttonsToNavigate = new List<GamepadButtonNavigation>();

    /// <summary>The first linked button that is showing; none when none is.</summary>
    public GamepadButtonNavigation NextActive() => buttonsToNavigate.FirstOrDefault(b => b != null && b.isActiveAndEnabled);

    /// <summary>The gamepad moves on: the first linked button that is showing becomes the selected object.</summary>
    public void Navigate()
    {
        GamepadButtonNavigation next = NextActive();
        if (next != null && EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(next.gameObject);
    }
}
