using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements the gamepad cursor interfaces so the cloth can be moved without a mouse.
/// </summary>
public class WipeBathroomMirror_IO : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate
{
    [SerializeField]
    private Image mirrorStain;

    [SerializeField]
    private GameObject cloth;

    [SerializeField]
    private AudioClip[] audioClipWipes;

    [SerializeField]
    private AudioClip[] audioClipCleanWipes;

    [SerializeField]
    private Sprite[] possibleStains;

    private DraggableTaskPanel.DraggableItem clothDrag;

    private Vector2 clothPos;

    private Vector2 lastClothPos;

    /// <summary>
    /// Paired with lastClothPos as the latest wipe's position and value.
    /// </summary>
    private float lastWipe;

    private int nextDrawingIndex;

    public void OnGamepadConnected()
    {
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
    }

    public void OnGamepadUpdate()
    {
    }
}
