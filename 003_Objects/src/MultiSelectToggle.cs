using System;
using UnityEngine.UI;

/// <summary>
/// A toggle of a MultiSelectDropdown item that raises OnValueChangedCallback each time it changes.
/// </summary>
public class MultiSelectToggle : Toggle
{
    public event Action<bool> OnValueChangedCallback;

    protected override void Awake()
    {
        base.Awake();
        onValueChanged.AddListener(isOn => OnValueChangedCallback?.Invoke(isOn));
    }
}
