using System;
using UnityEngine;

/// <summary>Whether the map shows corrupted; tells when that changes.</summary>
public class VisualCorruptionManager : MonoBehaviour
{
    /// <summary>The new corruption state, and whether the change plays its sound.</summary>
    public event Action<bool, bool> OnCorruptionChange;

    public bool IsCorrupted { get; private set; }

    public void SetCorrupted(bool corrupted, bool playSound = true)
    {
        if (IsCorrupted == corrupted)
            return;
        IsCorrupted = corrupted;
        OnCorruptionChange?.Invoke(corrupted, playSound);
    }
}
