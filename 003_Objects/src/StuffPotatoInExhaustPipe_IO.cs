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
        base.Awake();
        draggableItem = new DraggableItem(draggable);
        setupDraggableItem(draggableItem, draggable.rectTransform, (RectTransform)transform);
        addDragToClickPosition(draggable.rectTransform, draggableItem);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The potato is back at the pipe's mouth.
        currentPositionIndex = 0;
        potato.transform.position = potatoPositions[0].position;
        pushDelay = 0f;
        draggableItem.allowMouseMovement = true;
    }

    private void OnDisable()
    {
        draggableItem.StopDragging(true);
    }

    private void Update()
    {
        if (pushDelay > 0f)
            pushDelay -= Time.deltaTime;

        // The held pusher shoved against the potato pushes it one place further in.
        if (draggableItem.dragging && pushDelay <= 0f && draggableCollider.IsTouching(potatoCollider))
            PushPotato();
    }

    public void PushPotato()
    {
        if (currentPositionIndex >= potatoPositions.Length - 1)
            return;
        currentPositionIndex++;
        pushDelay = PUSH_DELAY;
        if (sfx != null && sfx.Length > 0)
            audioSource.PlayOneShot(sfx[Random.Range(0, sfx.Length)]);
        StartCoroutine(StuffPotatoCor(potatoPositions[currentPositionIndex].position, PUSH_DURATION));
    }

    /// <summary>The potato slides to its next place; at the last one it is stuffed in: the task is done.</summary>
    private IEnumerator StuffPotatoCor(Vector3 finalPos, float duration)
    {
        Vector3 start = potato.transform.position;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            potato.transform.position = Vector3.Lerp(start, finalPos, t / duration);
            yield return null;
        }
        potato.transform.position = finalPos;
        if (currentPositionIndex >= potatoPositions.Length - 1)
            CompleteTask();
    }

    public void OnGamepadUpdate()
    {
        // The cursor holds the pusher while it is taken up, and is free otherwise.
        if (gamepadCursor == null)
            return;
        if (draggableItem.dragging)
            gamepadCursor.Lock(draggable.rectTransform.anchoredPosition);
        else
            gamepadCursor.Unlock();
    }

    /// <summary>Seconds before the pusher can push again, and that a push takes.</summary>
    private const float PUSH_DELAY = 0.5f;
    private const float PUSH_DURATION = 0.25f;
}
