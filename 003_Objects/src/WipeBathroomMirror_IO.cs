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

    /// <summary>How much of the stain a wipe takes away per unit the cloth moves over it.</summary>
    private const float WIPE_PER_UNIT = 0.001f;

    /// <summary>How far (in units) the cloth moves between two wipe sounds.</summary>
    private const float WIPE_SOUND_DISTANCE = 200f;

    protected override void Awake()
    {
        base.Awake();
        clothDrag = new DraggableTaskPanel.DraggableItem(cloth, true, null);
        clothPos = cloth.transform.localPosition;
    }

    /// <summary>The mirror shows one of the stains, whole; the cloth lies in its place.</summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        mirrorStain.sprite = possibleStains[nextDrawingIndex++ % possibleStains.Length];
        mirrorStain.color = Color.white;
        cloth.transform.localPosition = clothPos;
        lastWipe = 0f;
    }

    /// <summary>
    /// The cloth, pressed, follows the pointer until let go (then back in its place); moved on the stain it wipes it
    /// fainter, a wipe sound every so far, and the stain wiped away (the clean wipe's sound) the task is done.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)cloth.transform, Input.mousePosition))
        {
            clothDrag.StartDragging(cloth.GetComponent<Image>());
            lastClothPos = cloth.transform.position;
        }
        if (!clothDrag.isDragging)
            return;
        if (!Input.GetMouseButton(0))
        {
            clothDrag.StopDragging(false);
            cloth.transform.localPosition = clothPos;
            return;
        }
        clothDrag.DragItem();
        Vector2 position = cloth.transform.position;
        float moved = RectTransformUtility.RectangleContainsScreenPoint(mirrorStain.rectTransform, position)
            && RectTransformUtility.RectangleContainsScreenPoint(mirrorStain.rectTransform, lastClothPos) ? Vector2.Distance(position, lastClothPos) : 0f;
        lastClothPos = position;
        if (taskFinished || moved <= 0f)
            return;
        lastWipe += moved;
        if (lastWipe >= WIPE_SOUND_DISTANCE)
        {
            lastWipe = 0f;
            audioSource.PlayOneShot(audioClipWipes[Random.Range(0, audioClipWipes.Length)]);
        }
        Color stain = mirrorStain.color;
        stain.a = Mathf.Max(0f, stain.a - moved * WIPE_PER_UNIT);
        mirrorStain.color = stain;
        if (stain.a > 0f)
            return;
        audioSource.PlayOneShot(audioClipCleanWipes[Random.Range(0, audioClipCleanWipes.Length)]);
        CompleteTask();
    }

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
