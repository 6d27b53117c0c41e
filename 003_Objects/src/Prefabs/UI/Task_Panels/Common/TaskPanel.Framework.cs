using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The crank panels' frame: the panel's id in the task framework, whether it is skipped, running or
/// finished, whether the gamepad plays it, its texts, its crank (its stops, the stop it is at and
/// the stops it has been brought to), its cancel button and its sprites; and winning it.
/// </summary>
public abstract partial class TaskPanel
{
    // A crank nearer than this (degrees) to a stop is at the stop.
    private const float CRANK_STOP_TOLERANCE = 1f;

    /// <summary>The panel's id in the task framework.</summary>
    protected string targetFrameworkId;

    /// <summary>The least time (seconds) a round played with the gamepad takes.</summary>
    protected float minGamepadTime;

    /// <summary>Set while the panel is being skipped: its game does not run.</summary>
    protected bool Skipping;

    /// <summary>The panel's texts at the start, while playing and at the end.</summary>
    protected string[] initialText = Array.Empty<string>();
    protected string[] ingameText = Array.Empty<string>();
    protected string[] endingText = Array.Empty<string>();

    /// <summary>The crank's stops, in degrees.</summary>
    protected float[] crankRotations = Array.Empty<float>();

    [SerializeField, Tooltip("The crank the player turns")]
    protected Image crank;

    [SerializeField, Tooltip("The button that leaves the panel")]
    protected Button cancelButton;

    [SerializeField, Tooltip("The panel's sprites (its states' pictures)")]
    protected Sprite[] spriteAssets = Array.Empty<Sprite>();

    private readonly HashSet<int> reachedCrankStops = new HashSet<int>();

    /// <summary>Whether the panel's game runs: the panel is open and not closing.</summary>
    protected bool active => isActiveAndEnabled && !IsClosing();

    /// <summary>Whether the gamepad plays the panel.</summary>
    protected bool usingGamepad => Gamepad.current != null && InputDeviceManager.DeviceType == InputDevice.Gamepad;

    /// <summary>The stop the crank is nearest to (0 without a crank or stops).</summary>
    protected int crankIndex
    {
        get
        {
            if (crank == null || crankRotations.Length == 0) return 0;
            float angle = crank.rectTransform.localEulerAngles.z;
            int nearest = 0;
            for (int i = 1; i < crankRotations.Length; i++)
                if (Mathf.Abs(Mathf.DeltaAngle(angle, crankRotations[i])) < Mathf.Abs(Mathf.DeltaAngle(angle, crankRotations[nearest])))
                    nearest = i;
            return nearest;
        }
    }

    /// <summary>
    /// Whether the ending is reached: the crank (now at a stop, which counts as reached) has been
    /// brought to every stop (requireAll) or to any stop.
    /// </summary>
    protected bool SatisfiesEnding(float[] stops, bool requireAll)
    {
        if (stops == null || stops.Length == 0 || crank == null) return false;
        float angle = crank.rectTransform.localEulerAngles.z;
        for (int i = 0; i < stops.Length; i++)
            if (Mathf.Abs(Mathf.DeltaAngle(angle, stops[i])) <= CRANK_STOP_TOLERANCE)
                reachedCrankStops.Add(i);
        return requireAll ? reachedCrankStops.Count >= stops.Length : reachedCrankStops.Count > 0;
    }

    /// <summary>The game is won: it is finished, the crank's stops start over, the task counts and the panel closes.</summary>
    protected void WinTask()
    {
        if (finished) return;
        finished = true;
        reachedCrankStops.Clear();
        PassTask();
    }
}
