using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A button on a collider in the world: clicking it runs OnClick.
/// </summary>
public class PassiveButton : MonoBehaviour
{
    public UnityEvent OnClick = new UnityEvent();

    private void OnMouseUpAsButton() => OnClick.Invoke();
}

/// <summary>
/// The vent's button.
/// </summary>
public class PolusVentButton : PassiveButton
{
}

public static class PassiveButtonFixer
{
    /// <summary>
    /// Makes the action the button's only click listener.
    /// </summary>
    public static void FixClick(PassiveButton button, Action action)
    {
        button.OnClick.RemoveAllListeners();
        button.OnClick.AddListener(() => action());
    }
}
