using System.Collections;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implementing IGamepadCursorUpdate lets GamepadCursor call OnGamepadUpdate, so gamepad players
/// can drive the same drag as the mouse.
/// </summary>
public class StuffPotatoInExhaustPipe_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursorUpdate
{
    [SerializeField] private Image draggable;
    [SerializeField] private Collider2D draggableCollider;
    [SerializeField] private GameObject potato;
    [SerializeField] private Collider2D potatoCollider;
    [SerializeField] private AudioClip[] sfx;
    /// <summary>
    /// Each entry is a place the potato can sit; currentPositionIndex selects one, starting from
    /// the first.
    /// </summary>
    [SerializeField] private Transform[] potatoPositions;
    private int currentPositionIndex = 0;
    private float pushDelay;
    private DraggableItem draggableItem;

    /// <summary>
    /// This overrides the DraggableTaskPanel version, so any base setup only runs if this method
    /// calls it.
    /// </summary>
    protected override void Awake()
    {
    }

    protected override void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
    }

    public void PushPotato()
    {
    }

    private IEnumerator StuffPotatoCor(Vector3 finalPos, float duration)
    {
        yield return null;
    }

    public void OnGamepadUpdate()
    {
    }
}
