/// <summary>
/// The game's haptic effects: each kind shakes the gamepad with its own strength and length.
/// </summary>
public static class EHapticEffect
{
    /// <summary>Plays the kind's effect on the gamepad (nothing without one).</summary>
    public static void Play(EHapticType type)
    {
        if (InteractGamepadVibration.Instance == null)
            return;
        switch (type)
        {
            case EHapticType.CarnivalConsussion:
                InteractGamepadVibration.Instance.EnableVibration(0.6f, 0.9f, 0.5f);
                break;
        }
    }
}
