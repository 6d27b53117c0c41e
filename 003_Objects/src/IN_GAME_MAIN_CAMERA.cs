using UnityEngine;

/// <summary>The game's main camera: whether it moves with the player (dynamic) and whether bullet time is on.</summary>
public partial class IN_GAME_MAIN_CAMERA : MonoBehaviour
{
    public static IN_GAME_MAIN_CAMERA Instance { get; private set; }

    public bool isDynamic = true;

    /// <summary>Bullet time slows the game down; a panel's gamepad shortcuts wait while it is on.</summary>
    public bool isBulletTime5_11;

    private void Awake() => Instance = this;

    public void SetDynamic(bool dynamic) => isDynamic = dynamic;
}
