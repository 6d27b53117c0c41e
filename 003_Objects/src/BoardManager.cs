using UnityEngine;

/// <summary>
/// The game board's places that effects and pieces use.
/// </summary>
public partial class BoardManager : MonoBehaviour
{
    /// <summary>Where an object is parked while it is off the board, far outside any map.</summary>
    public static readonly Vector3 outOfBoardPosition = new Vector3(-10000f, -10000f, 0f);
}
