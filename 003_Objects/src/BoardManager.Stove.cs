using UnityEngine;

/// <summary>The scene's board: the stove board's layers and the oven board.</summary>
public partial class BoardManager
{
    /// <summary>The board in the scene (null when there is none).</summary>
    public static BoardManager instance => FindObjectOfType<BoardManager>();

    /// <summary>The layers of the stove board's pieces (the cards fed to the fire).</summary>
    public LayerMask stoveBoardLayer;

    /// <summary>The oven's board, whose sounds stop once the oven door opens.</summary>
    public GameObject ovenBoard;
}
