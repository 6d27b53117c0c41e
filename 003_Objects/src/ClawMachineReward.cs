using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A reward row of the claw machine's prize list: the right stick moving onto it selects it (its
/// highlight shows) and tells the listeners.
/// </summary>
public class ClawMachineReward : MonoBehaviour
{
    /// <summary>Raised with the reward the right stick moved onto.</summary>
    public static event Action<ClawMachineReward> RStickHovered;

    /// <summary>The right stick moved onto this reward: it becomes the selected object.</summary>
    public void OnRStickHover()
    {
        if (EventSystem.current != null)
            EventSystem.current.SetSelectedGameObject(gameObject);
        RStickHovered?.Invoke(this);
    }
}
