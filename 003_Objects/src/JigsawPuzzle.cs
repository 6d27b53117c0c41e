using UnityEngine;

/// <summary>
/// The jigsaw level (the one in the scene): its kill zones at the left and right ends, and whether
/// its tiles are shown for placing.
/// </summary>
public class JigsawPuzzle : MonoBehaviour
{
    /// <summary>Half the level's visible width, in world units.</summary>
    public const float HALF_WIDTH = 8f;

    /// <summary>The tiles' view of the puzzle.</summary>
    public static class JigsawPuzzle2
    {
        /// <summary>Set while the tiles are shown for placing.</summary>
        public static bool SHOW_TILES;
    }

    [SerializeField] private GameObject rightKillZone;
    [SerializeField] private GameObject leftKillZone;

    /// <summary>The jigsaw level in the scene; none outside one.</summary>
    public static JigsawPuzzle JigsawPuzzleInstance { get; private set; }

    /// <summary>The level's right and left kill zones.</summary>
    public static GameObject rightKill => JigsawPuzzleInstance != null ? JigsawPuzzleInstance.rightKillZone : null;
    public static GameObject leftKill => JigsawPuzzleInstance != null ? JigsawPuzzleInstance.leftKillZone : null;

    private void Awake() => JigsawPuzzleInstance = this;

    private void OnDestroy()
    {
        if (JigsawPuzzleInstance == this) JigsawPuzzleInstance = null;
    }
}
