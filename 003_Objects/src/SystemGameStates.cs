using UnityEngine;

/// <summary>The states of a system's panels, kept on the object above them: whether its wheel is fixed.</summary>
public class SystemGameStates : MonoBehaviour
{
    public bool WheelFixed { get; private set; }

    public void FixWheel(bool fixedWheel) => WheelFixed = fixedWheel;
}
