using System;
using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The egg panel's own parts: its gamepad helper, its task's data, its theme (the Eagleton mask's or
/// not), the throw line the egg rises to, and the egg's flight.
/// </summary>
public partial class EggStatue_IO
{
    /// <summary>The look of the panel: with the Eagleton mask the throw goes on to the mask's panel.</summary>
    [Serializable]
    public class Theme
    {
        public bool eagletonMask;
    }

    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

    [SerializeField] private Image throwLine;

    [SerializeField] private Theme theme = new Theme();

    /// <summary>The data of the task the panel plays (none for a plain task).</summary>
    public TaskData taskData;

    /// <summary>The egg flies on and splats (as after a hit).</summary>
    private IEnumerator EggAnimation() => ThrowAnimation();
}
