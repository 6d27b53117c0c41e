/*
 * Runs a drag-and-drop task where the player must pick the manga book whose symbol is shown on a
 * sticky note. On each enable, every book is moved to a random slot in the top or bottom row, and
 * one book is picked at random as the target. Picking up a book records its index, and the single
 * DraggableItem then follows the mouse. Dropping it tests the item's bottom-left corner against
 * the panel rect, resized to 540×370, and also checks that the grabbed index is the target. A
 * match completes and closes the panel; any other drop spawns a poof and returns the item.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using static GamepadCursor;

namespace Prefabs.UI.Task_Panels.Godzilla
{
    public partial class GrabManga_IO : DraggableTaskPanel, IGamepadCursor
    {
        /// <summary>
        /// Marks that no book is held; CheckToBuyManga skips the poof and fail sound when
        /// grabbedMangaIndex still has this value.
        /// </summary>
        private const int EMPTY_MANGA_INDEX = -1;
        private const float BUY_AREA_X = 540f;
        private const float BUY_AREA_Y = 370f;

        [SerializeField] private Image stickyNoteSymbol;
        /// <summary>
        /// Array positions are the book indices passed to OnMangaBookPickup, and both
        /// chosenMangaIndex and grabbedMangaIndex index into this array.
        /// </summary>
        [SerializeField] private MangaBook[] mangaBooks;

        /// <summary>
        /// Each book draws its own slot from these, so two books can be given the same X.
        /// </summary>
        [SerializeField] private float[] topRowXPositions;
        [SerializeField] private float topRowYPosition;

        [SerializeField] private float[] bottomRowXPositions;
        [SerializeField] private float bottomRowYPosition;

        [SerializeField] private AudioClip pickupSound;
        [SerializeField] private GameObject poofPrefab;
        [SerializeField] private AudioClip poofSound;

        private DraggableItem drag;

        /// <summary>
        /// The target book for this opening of the panel, in 0..mangaBooks.Length-1.
        /// </summary>
        private int chosenMangaIndex;
        private int grabbedMangaIndex;

        [System.Serializable]
        private struct MangaBook
        {
            public Sprite symbol;
            public Image book;
        }

        protected override void Awake()
        {
            base.Awake();
            // The one draggable item every pickup and drop works through; FixedUpdate and the drop
            // path use it without a null check.
            drag = GetComponentInChildren<DraggableItem>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Cleared on each open so a drop before any pickup is not read as a grabbed book.
            grabbedMangaIndex = EMPTY_MANGA_INDEX;

            // reset all book pos and color
            for (int i = 0; i < mangaBooks.Length; i++)
            {
                MangaBook mangaBook = mangaBooks[i];
                RectTransform bookTransform = mangaBook.book.rectTransform;

                // About half the books go to the top row turned -90°, the rest to the bottom row
                // turned +90°.
                if (Random.value < 0.5)
                {
                    bookTransform.anchoredPosition = new Vector2(topRowXPositions[Random.Range(0, topRowXPositions.Length)], topRowYPosition);
                    bookTransform.localEulerAngles = new Vector3(0f, 0f, -90f);
                }
                else
                {
                    bookTransform.anchoredPosition = new Vector2(bottomRowXPositions[Random.Range(0, bottomRowXPositions.Length)], bottomRowYPosition);
                    bookTransform.localEulerAngles = new Vector3(0f, 0f, 90f);
                }

                // Restores full white tint on each open.
                mangaBook.book.color = Color.white;
            }

            // select correct manga for sticky note
            chosenMangaIndex = Random.Range(0, mangaBooks.Length);
            // The int overload of Random.Range excludes its upper bound, so the index chosen above
            // is always a valid book; the sticky note then shows that book's symbol as the one to
            // find.
            stickyNoteSymbol.sprite = mangaBooks[chosenMangaIndex].symbol;

            // Registers with the gamepad cursor if one exists; OnDisable unregisters it.
            GamepadCursor?.OnPanelOpened(this);
        }

        private void OnDisable()
        {
            GamepadCursor?.OnPanelClosed();
        }

        private void Update()
        {
            GamepadNavigation();
        }

        private void FixedUpdate()
        {
            // lock area
            RectTransform dragRect = drag.RectTransform;
            Vector2 dragAnchPos = dragRect.anchoredPosition;

            // Keeps the dragged item within ±240 on X and ±200 on Y around its anchor every
            // physics step, e.g. a drag to x = 310 is held at 240.
            dragAnchPos.x = Mathf.Clamp(dragAnchPos.x, -240f, 240f);
            dragAnchPos.y = Mathf.Clamp(dragAnchPos.y, -200f, 200f);

            dragRect.anchoredPosition = dragAnchPos;
        }

        public void OnMangaBookPickup(int selectedBookIndex)
        {
            drag.GrabItem(false, pickupSound);
            drag.FollowMouse = true;
            // Stored for CheckToBuyManga, which compares it with chosenMangaIndex when the item is
            // dropped.
            grabbedMangaIndex = selectedBookIndex;
            PlaySFXFromAudioManager(SFXIndex.PickupClick, gameObject);
        }

        public void DropMangaBook()
        {
            // The buy check reads where the item was dropped; it goes back to its start position
            // afterwards.
            drag.DropItem();
            CheckToBuyManga();
            drag.ResetToStartPosition();
        }

        private void CheckToBuyManga()
        {
            RectTransform dragRect = drag.RectTransform;
            RectTransform buyArea = panelRect;

            // Resizes panelRect itself rather than a copy, so the panel keeps the 540×370 size
            // after the check.
            buyArea.sizeDelta = new Vector2(540f, 370f);
            // Bottom-left corner of the dragged item in world space.
            Vector3 dropCornerPoint = dragRect.TransformPoint(dragRect.rect.min);

            // The corner is tested in the buy area's local space, and only the chosen book counts.
            if (grabbedMangaIndex == chosenMangaIndex && buyArea.rect.Contains(buyArea.InverseTransformPoint(dropCornerPoint)))
            {
                // Both branches release the item from the mouse, finalize it, and return it to its
                // start rotation and position before any success or failure handling.
                drag.FollowMouse = false;
                drag.FinalizeItem(true);
                drag.ResetLocalRotation();
                drag.ResetToStartPosition();

                PlaySFXFromAudioManager(SFXIndex.GrabManga_StampSuccess, gameObject);
                CompleteAndClose();
            }
            else
            {
                drag.FollowMouse = false;
                drag.FinalizeItem(true);
                drag.ResetLocalRotation();
                drag.ResetToStartPosition();

                // A drop with no book picked gets no poof or fail sound, but the delayed poof
                // sound below still plays.
                if (grabbedMangaIndex != EMPTY_MANGA_INDEX)
                {
                    RectTransform grabbedRectT = mangaBooks[grabbedMangaIndex].book.rectTransform;
                    GameObject poof = Instantiate(poofPrefab, this.transform);
                    // Places the poof at the book's world position shifted back by the book's
                    // anchored offset.
                    poof.transform.position = grabbedRectT.position - (Vector3)grabbedRectT.anchoredPosition;
                    PlaySFXFromAudioManager(SFXIndex.GrabManga_StampFail, gameObject);
                }

                // Plays the poof sound 0.2 seconds after every failed drop.
                MonoHelper.Invoke(delegate { PlaySFXFromAudioManager(SFXIndex.PoofAppear); }, 0.2f, this);
            }
        }

        public void WrongMangaGrabbed()
        {
            // Only asks the sticky note's fitter to refit; it does not change any pickup or target
            // state.
            stickyNoteSymbol.GetComponent<SizeAndPositionFitter>().RequestFit();
        }

        public void OnGamepadConnected()
        {
            // Connecting a gamepad drops any held book through the full buy check, so a book
            // already over the buy area can complete the task here.
            DropMangaBook();
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            // The same drop-and-check runs on disconnect, whether or not the panel is closing.
            DropMangaBook();
        }
    }
}
