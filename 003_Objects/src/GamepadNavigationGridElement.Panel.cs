using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The element on the navigation grid: where up and down go, its place set from where it stands,
/// the input it starts with, its second button, and its navigation helper.
/// </summary>
public partial class GamepadNavigationGridElement
{
    public List<KeyValuePair<float, GameObject>> up = new List<KeyValuePair<float, GameObject>>();
    public List<KeyValuePair<float, GameObject>> down = new List<KeyValuePair<float, GameObject>>();
    public Selectable defaultInput;
    public UnityEvent onButtonTwoPress = new UnityEvent();
    /// <summary>The element adds to a list (a "plus" element).</summary>
    public bool isPlus;

    public GamepadNavigationHelper gamepadNavigationHelper => GetComponent<GamepadNavigationHelper>();

    /// <summary>The element's grid place is where it stands, and its controls are those on its object.</summary>
    public void Auto()
    {
        x = transform.position.x;
        y = transform.position.y;
        onButtonClick ??= GetComponent<Button>();
        onToggleTriggered ??= GetComponent<Toggle>();
        slider ??= GetComponent<Slider>();
    }

    /// <summary>The element comes off its object.</summary>
    public void Destroy() => Object.Destroy(this);

    public void SetupAsPlus()
    {
        isPlus = true;
        Auto();
    }
}
