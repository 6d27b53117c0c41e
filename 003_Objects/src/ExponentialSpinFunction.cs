using System;
using UnityEngine;

/// <summary>
/// The speed of a spinning wheel that slows down exponentially: each physics step it moves the
/// start speed times decay^step, so it travels about startSpeed / (1 - decay) in all. The start
/// speed is chosen so the wheel travels the set distance: the start position, the loops asked for
/// and the loop offset, shortened by the cut-off (in loops).
/// </summary>
[Serializable]
public class ExponentialSpinFunction
{
    [SerializeField] private float decay = 0.97f;

    /// <summary>The part of a loop (negative: short of the end) where the wheel stops.</summary>
    public float m_cutOff;

    /// <summary>Whether the start speed is worked out again at each step from the settings.</summary>
    public bool generateSpeedFunction = true;

    private float initialPosition;
    private float loopLength = 1f;
    private float loopOffset;
    private int desiredLoops;
    private int startLoopAt;
    private float startSpeed;

    /// <summary>The cut-off, as the wheel of effects names it.</summary>
    public float spinCutOff
    {
        get => m_cutOff;
        set => m_cutOff = value;
    }

    public void Set(float initialPosition, float loopLength, float loopOffset, int desiredPtLoops, int startLoopAt)
    {
        this.initialPosition = initialPosition;
        this.loopLength = loopLength;
        this.loopOffset = loopOffset;
        desiredLoops = desiredPtLoops;
        this.startLoopAt = startLoopAt;
    }

    /// <summary>Works out (and keeps) the start speed for the distance set.</summary>
    public float LoadFunction()
    {
        float distance = initialPosition + (desiredLoops - startLoopAt + m_cutOff) * loopLength + loopOffset;
        startSpeed = Mathf.Max(0f, distance) * (1f - decay);
        return startSpeed;
    }

    /// <summary>How far the wheel moves at the step (the start speed is worked out first when it has none).</summary>
    public float GetSpinFunction(int step)
    {
        if (generateSpeedFunction || startSpeed <= 0f)
            LoadFunction();
        return startSpeed * Mathf.Pow(decay, step);
    }
}
