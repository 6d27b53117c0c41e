/*
 * A chalkboard-wiping panel. While the pointer is over the drawing and no item is being dragged, a
 * cloth image follows it, and each left-button press with the cloth advances the drawing to its
 * next sprite, at most once per half second, completing the task after the last one. GrabItem and
 * ReleaseItem bracket a drag, during which Update moves the held item in canvas space instead.
 * Each wipe restarts a wipe sound, and 0.2 s without a wipe fades it out.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyleTia.Managers;
using DG.Tweening;

public partial class WipeChalkboard : DraggableTaskPanel, IGamepadCursor
{
    [SerializeField] private Image drawing;
    [SerializeField] private Sprite[] drawingSprites;
    [SerializeField] private Sprite[] heldItemSprites;
    [SerializeField] private Image heldItemImage;
    [SerializeField] private GameObject poofPrefab;
    [SerializeField] private SfxGroup sfx;

    [SerializeField] private AudioSource poofSource;

    private Vector2 heldItemLocal;
    private DraggableItem heldItem;
    private int nextDrawingIndex;
    /// <summary>
    /// Set by GrabItem so the first press after a pickup plays the sound but does not advance the
    /// drawing.
    /// </summary>
    private bool justPickedUp;
    private bool hasCloth;
    /// <summary>
    /// Time before which further advances are blocked: a wipe at 10 s sets it to 10.5, so a press
    /// at 10.3 s is ignored.
    /// </summary>
    private float drawingLockDelay;
    private float lastWipe;
    private float lastWipeSound; 
    /// <summary>
    /// Volume captured in Awake so each new wipe can undo an earlier fade to 0.
    /// </summary>
    private float wipeVolume;
    private bool wipeFading;

    protected override void Awake()
    {
        base.Awake();
        wipeVolume = poofSource.volume;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        hasCloth = startedWithClothItem;
        heldItemLocal = heldItemImage.rectTransform.anchoredPosition;
    }

    private void OnDisable() =>
        UnityEngine.Cursor.visible = true;

    private void Update()
    {
        if (heldItem != null)
        {
            var anchoredPos = Vector2.zero;
            // Converts the screen pointer into the canvas rect's local space, using the parent
            // canvas's camera.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, GetComponentInParent<Canvas>().worldCamera, out anchoredPos);
            if(hasCloth)
            {
                heldItem.rect.anchoredPosition = Vector2.Lerp(heldItem.rect.anchoredPosition, anchoredPos + heldItem.offset, .25f);
                UnityEngine.Cursor.visible = false;
            }
            else
            {
                heldItem.rect.anchoredPosition = Vector2.Lerp(heldItem.rect.anchoredPosition, anchoredPos + heldItem.offset, .25f);
                UnityEngine.Cursor.visible = true;
            }
        }
        else
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(drawing.rectTransform, Input.mousePosition))
            {
                UnityEngine.Cursor.visible = false;
                heldItemImage.rectTransform.position = Input.mousePosition;
                heldItemImage.enabled = true;

                if (CrossPlatformInputManager.GetMouseButtonDown(0) && hasCloth)
                {
                    if (!justPickedUp)
                    {
                        if ((drawingLockDelay - Time.time) <= 0)
                        {
                            drawingLockDelay = Time.time + .5f;
                            // With four drawing sprites, presses move the index to 1, 2 and 3,
                            // showing those sprites; the fourth press reaches 4, which is clamped
                            // and completes the task.
                            nextDrawingIndex++;
                            if (Vector2.Distance(poofPrefab.transform.localPosition, Input.mousePosition) > 150f)
                            {
                                Instantiate(poofPrefab, Input.mousePosition, Quaternion.identity, transform);
                            }

                            if (nextDrawingIndex >= drawingSprites.Length)
                            {
                                nextDrawingIndex = drawingSprites.Length;
                                StopAllSounds();
                                CompleteTask();
                            }
                            else
                            {
                                drawing.sprite = drawingSprites[nextDrawingIndex];
                                SetSpriteSize(drawing);
                            }
                        }
                    }

                    if ((Time.time - lastWipeSound) > .5f || !poofSource.isPlaying)
                    {
                        // Playback starts half a second into the clip.
                        poofSource.time = .5f;
                        if (sfx != null && sfx.clips.Length > 0)
                            poofSource.clip = sfx.clips[UnityEngine.Random.Range(0, sfx.clips.Length)];
                        if (poofSource.clip != null)
                        {
                            // Killing tweens first stops a running fade from pulling the restored
                            // volume back down.
                            poofSource.DOKill();
                            poofSource.volume = wipeVolume;
                            wipeFading = false;
                            poofSource.Play();
                            lastWipeSound = Time.time;
                        }
                    }

                    justPickedUp = false;
                    lastWipe = Time.time;
                }
            }
            else
            {
                UnityEngine.Cursor.visible = true;
                heldItemImage.enabled = false;
            }

            if (Time.time - lastWipe > 0.2f)
            {
                // Fades only once per silence: wipeFading blocks repeat tweens until the next wipe
                // resets it.
                if (poofSource.isPlaying && !wipeFading)
                {
                    wipeFading = true;
                    poofSource.DOFade(0, .2f);
                }
            }
        }
    }

    public void GrabItem()
    {
        heldItem = DraggableItem.New(heldItemImage.rectTransform.parent.GetComponent<RectTransform>(),
            heldItemImage.rectTransform.GetComponent<RectTransform>());
        // The held item starts from the anchored position recorded on enable.
        heldItem.rect.anchoredPosition = heldItemLocal;

        justPickedUp = true;
    }

    public void ReleaseItem()
    {
        // Requires a prior GrabItem, since heldItem is dereferenced.
        heldItem.EndDrag();
        heldItem = null;
    }

    private void SetSpriteSize(Image image)
    {
        // Width is fixed at 400 and height follows the aspect ratio, so a 300 by 150 sprite
        // becomes 400 by 200.
        float targetWidth = 400f;

        bool nativeSize = image.sprite.packed && image.sprite.packingMode == SpritePackingMode.Rectangle;
        Rect rect = nativeSize ? image.sprite.textureRect : image.sprite.rect;
        float aspectRatio = rect.height / rect.width;

        image.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth * aspectRatio);
    }

    #region GamepadCursor

    /// <summary>
    /// When a gamepad connects, the cursor selects the close button.
    /// </summary>
    public void OnGamepadConnected() => GamepadCursorController.Instance.SwitchSelection(closeButton);

    public void OnGamepadDisconnected(bool closingPanel)
    {
    }

    #endregion
}
