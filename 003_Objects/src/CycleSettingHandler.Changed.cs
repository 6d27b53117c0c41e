using System;

/// <summary>The cycle tells its listeners when the player changes it.</summary>
public partial class CycleSettingHandler
{
    private Action settingChanged;
    private bool changeHooked;

    /// <summary>Raised after each press of the cycle's button (which moves it to its next value).</summary>
    public event Action OnSettingChanged
    {
        add
        {
            if (!changeHooked && button != null)
            {
                button.onClick.AddListener(() => settingChanged?.Invoke());
                changeHooked = true;
            }

            settingChanged += value;
        }
        remove => settingChanged -= value;
    }
}
