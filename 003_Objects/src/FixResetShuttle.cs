/*
 * Runs a grid puzzle task on an 8×8 board whose top-left cell has no square, using a layout picked
 * at random from the serialized list on each enable. OnEnable builds the LayoutSquare grid from 63
 * images and colliders, applies the layout's background and lights the end cell. With the mouse,
 * squares under the held pointer are lit every frame through LightSquareAt. With a gamepad,
 * FixedUpdate snaps the on-screen cursor to the frame's edges, with a cooldown between repeated
 * moves. ResetAllSquares clears every square and can relight the last one.
 */
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public partial class FixResetShuttle : TaskPanel
{
    [SerializeField] private AudioClip blipSfx;
    [SerializeField] private Image layoutImage;
    [SerializeField] private FixResetShuttle.LayoutData[] layouts;
    [SerializeField] private BoxCollider2D[] squareColliders;
    [SerializeField] private Image[] squareImages;
    private Canvas canvas;
    [SerializeField] private RectTransform mainFrame;
    /// <summary>
    /// Indexed [x, y]; cell [0,0] stays null, so loops over the grid must skip nulls.
    /// </summary>
    private FixResetShuttle.LayoutSquare[,] squares;
    private FixResetShuttle.LayoutData selectedLayout;
    private FixResetShuttle.LayoutSquare lastSquare;
    private bool taskComplete;

    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
    private InputAction leftStickAction;
    private Vector2 currentPosition;
    /// <summary>
    /// Stick magnitude below this counts as released and ends a held move.
    /// </summary>
    private float minNavValue = 0.01f;
    /// <summary>
    /// Seconds between cursor jumps while the stick stays pushed.
    /// </summary>
    private float navCooldown = 0.50f;
    private float lastNavTime = 0f;
    private bool startNavCount = false;

    private float resetTime = 0.35f;
    /// <summary>
    /// When set, ResetAllSquares relights the last square after clearing the board.
    /// </summary>
    private bool startResetTime = false;

    protected override void OnEnable()
    {
        selectedLayout = this.layouts[UnityEngine.Random.Range(0, this.layouts.Length)];
        canvas = this.transform.parent.GetComponentInParent<Canvas>();
        squares = new FixResetShuttle.LayoutSquare[8, 8];
        startNavCount = false;
        startResetTime = false;
        for (int index1 = 0; index1 < 8; ++index1)
        {
            for (int index2 = 0; index2 < 8; ++index2)
            {
                if (index1 != 0 || index2 != 0)
                {
                    // The flattened index is shifted down by one because cell [0,0] has no square:
                    // [1,0] maps to 8 − 1 = 7 and [7,7] to 62, so both arrays and SquaresActive
                    // need 63 entries.
                    int index3 = index1 * 8 + index2 - 1;
                    squares[index1, index2] = new FixResetShuttle.LayoutSquare()
                    {
                        Image = squareImages[index3],
                        Collider = squareColliders[index3],
                        Pos = new Vector2((float)index1, (float)index2),
                        CanBeLit = selectedLayout.SquaresActive[index3]
                    };
                }
            }
        }
        layoutImage.sprite = selectedLayout.Background;
        // EndPos has its y flipped against the grid (7 − y), so an end of (2, 0) lights cell [2,
        // 7].
        Vector2 endPos = new Vector2(selectedLayout.EndPos.x, 7 - selectedLayout.EndPos.y);
        squares[(int)endPos.x, (int)endPos.y].Light(true);

        lastSquare = null;

        gamepadTaskHelper.InitTask(this);
        if (isGamepad)
            gamepadTaskHelper.UpdateGamepadMask(mainFrame);
    }

    private void OnDisable()
    {
    }

    /// <summary>With the mouse, the squares the held pointer passes over are entered.</summary>
    private void Update()
    {
        if (!isGamepad && Mouse.current != null && Mouse.current.leftButton.isPressed)
            LightSquareAt(Mouse.current.position.ReadValue());
    }

    private void FixedUpdate()
    {
        if (isGamepad)
        {
            leftStickAction = EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().LeftStickAction;
            currentPosition = EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().anchoredPosition;
            // Dropping the stick under minNavValue ends a held move, so the next push acts at once
            // instead of waiting out the cooldown.
            if (minNavValue > leftStickAction.ReadValue<Vector2>().magnitude && startNavCount)
            {
                startNavCount = false;
                lastNavTime = 0f;
            }

            if (!taskComplete && startNavCount)
            {
                if (Time.time - lastNavTime > navCooldown)
                {
                    raycastMouseCenter();

                    // The x axis wins when both pass 0.5 and sends the cursor half the frame width
                    // left or right, keeping its y. A y push sends it to the top or bottom edge
                    // with the stick's sign inverted.
                    if (Math.Abs(leftStickAction.ReadValue<Vector2>().x) > 0.5f)
                        EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().anchoredPosition = new Vector2(mainFrame.sizeDelta.x * Mathf.Sign(leftStickAction.ReadValue<Vector2>().x) / 2f, currentPosition.y);
                    else if (Math.Abs(leftStickAction.ReadValue<Vector2>().y) > 0.5f)
                        EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().anchoredPosition = new Vector2(currentPosition.x, mainFrame.sizeDelta.y * -Mathf.Sign(leftStickAction.ReadValue<Vector2>().y) / 2f);

                    lastNavTime = Time.time;
                }
            }
            else if (!taskComplete)
            {
                // First push after a release moves at once and starts the cooldown timer.
                if (Mathf.Abs(leftStickAction.ReadValue<Vector2>().magnitude) > minNavValue)
                {
                    raycastMouseCenter();
                    if (Math.Abs(leftStickAction.ReadValue<Vector2>().x) > 0.5f)
                        EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().anchoredPosition = new Vector2(mainFrame.sizeDelta.x * Mathf.Sign(leftStickAction.ReadValue<Vector2>().x) / 2f, currentPosition.y);
                    else if (Math.Abs(leftStickAction.ReadValue<Vector2>().y) > 0.5f)
                        EventSystem.current.GetComponentInChildren<GamepadOnScreenCursor>().anchoredPosition = new Vector2(currentPosition.x, mainFrame.sizeDelta.y * -Mathf.Sign(leftStickAction.ReadValue<Vector2>().y) / 2f);
   
                    lastNavTime = Time.time;
                    startNavCount = true;
                }
            }

        }
    }

    /// <summary>
    /// Disables every square's image and collider and marks it unlit.
    /// </summary>
    public void ResetAllSquares()
    {
        LayoutSquare[,] squaresArray = this.squares;
        for (int index1 = 0; index1 < squaresArray.GetLength(0); ++index1)
        {
            // Both loops use GetLength(0), which still covers the whole board because it is 8 by
            // 8.
            for (int index2 = 0; index2 < squaresArray.GetLength(0); ++index2)
            {
                LayoutSquare layoutSquare = squaresArray[index1, index2];
                if (layoutSquare != null)
                {
                    layoutSquare.Image.enabled = false;
                    layoutSquare.Collider.enabled = false;
                    layoutSquare.Lit = false;
                }
            }
        }
        // When a reset is pending, the last square is relit, lit only if it is the layout's start
        // cell; the flag is cleared either way.
        if (startResetTime)
            this.lastSquare.Light(selectedLayout.StartPos == this.lastSquare.Pos);
        startResetTime = false;
    }

    // Layout square data
    [Serializable]
    private class LayoutData
    {
        /// <summary>
        /// StartPos is compared directly with a square's Pos, while EndPos is y-flipped in
        /// OnEnable.
        /// </summary>
        public Vector2 StartPos;
        public Vector2 EndPos;
        public Sprite Background;
        /// <summary>
        /// One flag per square, in the same order as the image and collider arrays; it becomes
        /// CanBeLit.
        /// </summary>
        public bool[] SquaresActive;
    }

    // Layout square data
    private class LayoutSquare
    {
        public Image Image;
        public BoxCollider2D Collider;
        public bool CanBeLit;
        public bool Lit;
        public Vector2 Pos;

        public void Light(bool isLit)
        {
            // A lit square stays a raycast target even when CanBeLit is false; an unlit one is a
            // target only when CanBeLit is true.
            this.Image.raycastTarget = this.CanBeLit | isLit;
            this.Lit = isLit;
        }

        public bool IsAdjacentTo(FixResetShuttle.LayoutSquare square)
        {
            // Any of the eight surrounding cells counts, diagonals included, but the square itself
            // does not.
            return !(square.Pos == this.Pos) && Mathf.Abs(square.Pos.x - this.Pos.x) <= 1 && Mathf.Abs(square.Pos.y - this.Pos.y) <= 1;
        }
    }
}
