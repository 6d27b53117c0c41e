/*
 * Runs a bone-sweeping panel whose bones are picked up as draggable items. HandleTask grabs a bone
 * and, if that bone is flagged as falling, puts it back at its anchor with its first sprite. While
 * the gamepad holds a bone, Update drops it on Confirm or clamps the cursor so the held bone stays
 * clear of the others. CheckComplete completes the task and closes the panel when droppedBones
 * equals the bone count.
 */
using DG.Tweening;
using static GamepadCursor;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class SweepSkulls : DraggableTaskPanel
{
    [SerializeField] Image[] bones;
    [SerializeField] Sprite[] boneSprites;
    [SerializeField] Transform[] boneAnchors;
    [SerializeField] RectTransform floorRect;
    [SerializeField] Transform fallingBonesParent;
    [SerializeField] SfxGroup sfx;
    [SerializeField] GamepadTaskHelper gamepadTaskHelper;
    [SerializeField] RectTransform[] fallingSpots;

    private DraggableItem boneItem;
    private GameObject selectedBone;

    private bool[] bonesFalling;

    private int boneCount;

    private int droppedBones;

    protected override void Awake()
    {
        base.Awake();

        // bonesFalling is parallel to bones: entry i tells whether bones[i] is falling.
        bonesFalling = new bool[bones.Length];

        boneCount = bones.Length;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (IsGamepadConnected())
        {
            GamepadManager._instance.PushCursorAction(this.isActiveAndEnabled, this);
        }
    }

    private void Update()
    {
        CursorEvents?.OnGamepadCursorUpdated();

        if (boneItem != null)
        {
            if (boneItem.heldByGamepad)
            {
                // Confirm either pressed or released this frame drops the bone.
                if (InputManager._instance.player.input.actions["Confirm"].WasPressedThisFrame() || InputManager._instance.player.input.actions["Confirm"].WasReleasedThisFrame())
                {
                    ReleaseBone();
                }


                else
                {
                    Vector2 pos = boneItem.icon.rectTransform.localPosition;
                    Vector2 size = boneItem.icon.rectTransform.localScale;
                    Vector2 other;

                   
                    // Each other bone is tested at a point 80 units below its position. The first
                    // one within reach pins the cursor at the 40-unit cap above
                    // originalMousePosition and ends the scan.
                    foreach(var b in bones)
                    {
                        if (b != boneItem.icon)
                        {
                            other = b.rectTransform.localPosition;

                            other.y -= 80;
                            
                            
                            if (pos.y > originalMousePosition.y + 40)
                            {
                                pos.y = originalMousePosition.y + 40;
                            }

                            // The reach is half the larger scale axis of each bone, added: scales
                            // of 1 and 1.5 give 0.5 + 0.75 = 1.25.
                            float minDist = (Mathf.Max(b.rectTransform.localScale.x, b.rectTransform.localScale.y) / 2f) + 
                                (Mathf.Max(boneItem.icon.rectTransform.localScale.x, boneItem.icon.rectTransform.localScale.y) / 2f);

                            if (Vector2.Distance(pos,other) <= minDist)
                            {
                                pos.y = originalMousePosition.y + 40;
                                break;
                            }
                        }
                    }

                    
                    GamepadCursor._instance.ClampCursor(pos, Vector2.zero);
                }
            }
        }
    }

    public void PickupBone(GameObject bone)
    {
        if (itemDown)
            return;

         ClickItem(bone, ref boneItem);
    }

    public void ReleaseBone()
    {
        ReleaseItem(ref boneItem);
    }

    private void CheckComplete()
    {
        // The task is done only when the dropped count exactly equals the number of bones set in
        // Awake.
        if (droppedBones == boneCount)
        {
            this.taskCompleted = true;
            ClosePanel();
        }
    }


    public void HandleTask(GameObject bone)
    {
        PickupBone(bone);

        Image grabbedBone = bone.GetComponent<Image>();

        if (grabbedBone == null)
            return;

        // The grabbed Image is looked up by reference to find its slot in the parallel arrays.
        int boneIndex = System.Array.FindIndex(bones, 0, bones.Length, (x) => { return x == grabbedBone; });

        ///If the bone being grabbed is already falling, drop it and reset it
        if (bonesFalling[boneIndex] == true)
        {
            sfx.PlaySound();

            // The sibling index is read before reparenting and then reapplied under the panel, to
            // place the bone at that position among its siblings.
            int prevIndex = bones[boneIndex].rectTransform.GetSiblingIndex();

            bonesFalling[boneIndex] = false;

            // The bone returns to the transform, scale and sprite of its anchor at the same index,
            // with rotation cleared.
            bones[boneIndex].rectTransform.parent = this.transform;
            bones[boneIndex].rectTransform.anchoredPosition = boneAnchors[boneIndex].localPosition;
            bones[boneIndex].rectTransform.localScale = boneAnchors[boneIndex].localScale;

            bones[boneIndex].sprite = boneSprites[0];
            bones[boneIndex].rectTransform.rotation = Quaternion.identity;
            // DOKill stops any tweens still running on the bone, so they do not pull it away from
            // the anchor.
            bones[boneIndex].rectTransform.DOKill();
            bones[boneIndex].rectTransform.SetSiblingIndex(prevIndex);
        }
    }
}
