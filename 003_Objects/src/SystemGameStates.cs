using UnityEngine;

/// <summary>The states of a system's panels, kept on the object above them: whether its wheel is fixed.</summary>
public class SystemGameStates : MonoBehaviour
{
    public bool WheelFixed { get; private set; }

    public void FixWheel(bool fixedWheel) => WheelFixed = fixedWheel;

    /// <summary>How many steps the door code has progressed.</summary>
    public int DoorCodeStep { get; private set; }

    public event System.Action<int> OnDoorCode;

    /// <summary>The game progresses the door code by a step.</summary>
    public void DoorCode()
    {
        DoorCodeStep++;
        OnDoorCode?.Invoke(DoorCodeStep);
    }
}
