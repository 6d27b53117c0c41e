using UnityEngine;

/// <summary>
/// The scale the task panels are laid out in, and the game's chaos. Panel sizes and offsets are
/// given in layout units: Depolish turns them into world units (times xSize), Polish turns world
/// units back. chaosScore (0 to 1) grows as the game gets wilder and speeds the panels' hazards.
/// </summary>
public class TaskWorld : Singleton<TaskWorld>
{
    /// <summary>World units per layout unit.</summary>
    public float xSize = 1f;

    /// <summary>How wild the game is now, from 0 (calm) to 1.</summary>
    [Range(0f, 1f)] public float chaosScore;

    public float Polish(float world) => xSize != 0f ? world / xSize : world;

    public float Depolish(float layout) => layout * xSize;

    public void SetChaos(float score) => chaosScore = Mathf.Clamp01(score);
}
