/*
 * Runs a chip-placement minigame: chips are dragged from starting slots onto input positions, and
 * each drop is marked right or wrong against the chip's solution. SetSolutionContainer and
 * ReleaseSolutionContainer track the input position currently targeted, and GrabChip and
 * ReleaseChip act on it; with none set, both return at once. While a chip is dragged, Update moves
 * it with the pointer and returns early. After a release, FixedUpdate jitters the first two slots
 * until Update sees them back at their cached homes. CheckSolution asks every input handler to
 * check itself and then closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;


namespace Prefabs.UI.Task_Panels
{
    public class ReconfigureLifeSupport_IO : TaskPanel, GamepadCursor.IGamepadCursor
    {
        [SerializeField] private Sprite[] _chips;
        /// <summary>
        /// One hint object per progress band; GenerateRandomSolution shows exactly one of indices 0
        /// to 3, so it needs at least four entries.
        /// </summary>
        [SerializeField] private GameObject[] _solution;
        /// <summary>
        /// Chip slots; the first two are the ones that jitter, and their anchored positions are
        /// cached on each enable as their home.
        /// </summary>
        [SerializeField] private GameObject[] _startingPos;
        [SerializeField] private GameObject startingPosContainer;
        /// <summary>
        /// Six input positions, indices 0 to 5, shown or hidden by GenerateRandomSolution.
        /// </summary>
        [SerializeField] private GameObject[] _inputPos;
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        /// <summary>
        /// Indexed 1 to 3 here: 1 when the container is solved after a drop, 2 when it is not, 3
        /// for the final check.
        /// </summary>
        [SerializeField] private AudioClip[] sfx;
        [SerializeField] private GamepadCursor gamepadCursor;

        private List<int> numberList;
        /// <summary>
        /// Home anchored positions of the slots, captured in OnEnable before any jitter.
        /// </summary>
        private Vector2[] _localStartingPos;
        private Vector2 homePos;
        private Vector2 frameHomePosVector;

        /// <summary>
        /// Only read by ClampedDrag, where they cancel out: (posX, posY) + pos - (posX, posY)
        /// leaves just the pointer position.
        /// </summary>
        private float posX;
        private float posY;
        private float startTime;
        private float duration;

        private bool draggingItem;
        /// <summary>
        /// True after a release; FixedUpdate jitters the slots while it holds and Update clears it
        /// once they are back home.
        /// </summary>
        private bool shake;
        /// <summary>
        /// Set during StartShaking's wait so FixedUpdate holds the jitter off.
        /// </summary>
        private bool isGoingHome;
        private RectTransform dragItemRct;

        /// <summary>
        /// Input position under interaction, set through SetSolutionContainer; its
        /// child(0).child(0) is used as the item slot.
        /// </summary>
        private GameObject activeSolutionContainer;
        private GameObject lastChipTouched;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Cached before anything can displace the slots, so both the jitter and the return
            // check measure from these values.
            _localStartingPos = new Vector2[_startingPos.Length];
            for (int i = 0; i < _startingPos.Length; i++)
            {
                RectTransform rct = _startingPos[i].GetComponent<RectTransform>();
                _localStartingPos[i] = new Vector2(rct.anchoredPosition.x, rct.anchoredPosition.y);
            }

            if (_gameManager.IsGamepadConnected)
            {
                gamepadCursor.SetCanvasAndPanel(canvas, mainFrame);
            }

            GenerateRandomSolution();

            numberList = new List<int>
                { 0, 0, 0, 0, 0, 0};

            // The null-conditional call skips the reset when no AchievementConsoleUIFix is found
            // under the slot container.
            startingPosContainer.GetComponentInChildren<AchievementConsoleUIFix>()?.ResetEffect();
        }

        private void OnDisable()
        {
            // Clearing here means a panel shown again does not resume jittering from the last
            // release.
            shake = false;
        }

        private void Update()
        {
            if (draggingItem)
            {
                // The chip's anchor follows the mouse position in its parent's local space, clamped
                // to half the canvas pixel size minus half the chip's size.
                RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)dragItemRct.parent, Input.mousePosition,
                    canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera, out Vector2 localMouse);
                Vector2 mouseDrag = ClampedDrag(localMouse);
                dragItemRct.anchoredPosition = mouseDrag;
                // Returning here skips the layout refresh and ad UI update on every frame of a
                // drag.
                return;
            }
            else if (shake)
            {
                // Perform linear interpolation with lerpValue
                Vector2 firstSlotPos;
                Vector2 secondSlotPos;

                if (!draggingItem)
                {
                    // The lerped points are only compared, never applied; the slots move only
                    // through the snap below. Once the lerped points equal the cached homes, the
                    // check passes, the slots snap back and shaking ends.
                    firstSlotPos = Vector2.Lerp(_startingPos[0].GetComponent<RectTransform>().anchoredPosition,
                        _localStartingPos[0],
                        Mathf.Clamp01((Time.time - startTime) / duration));
                    secondSlotPos = Vector2.Lerp(_startingPos[1].GetComponent<RectTransform>().anchoredPosition,
                        _localStartingPos[1],
                        Mathf.Clamp01((Time.time - startTime) / duration));

                    if (Mathf.Approximately(firstSlotPos.x, _localStartingPos[0].x) &&
                        Mathf.Approximately(firstSlotPos.y, _localStartingPos[0].y) &&
                        Mathf.Approximately(secondSlotPos.x, _localStartingPos[1].x) &&
                        Mathf.Approximately(secondSlotPos.y, _localStartingPos[1].y))
                    {
                        _startingPos[0].GetComponent<RectTransform>().anchoredPosition = _localStartingPos[0];
                        _startingPos[1].GetComponent<RectTransform>().anchoredPosition = _localStartingPos[1];

                        shake = false; // Move is complete
                    }
                }
            }

            // GetComponentInParent checks the object itself first, so the refresh is rooted at
            // slot 0's own RectTransform.
            LayoutRefreshUtility.RefreshLayoutGroupsImmediateAndRecursive(_startingPos[0].GetComponentInParent<RectTransform>());

            IronSourceManager.Instance.MinigameAdSpawner.UpdateUI();
        }


        private void FixedUpdate()
        {
            // Jitter runs at the physics rate and places each of the first two slots from 10 units
            // below to 9 above its home on each axis, since integer Random.Range excludes 10.
            if (shake && !isGoingHome)
            {
                RectTransform rect1 = _startingPos[0].GetComponent<RectTransform>();
                RectTransform rect2 = _startingPos[1].GetComponent<RectTransform>();

                rect1.anchoredPosition = new Vector2(
                    _localStartingPos[0].x + Random.Range(-10, 10),
                    _localStartingPos[0].y + Random.Range(-10, 10)
                );

                rect2.anchoredPosition = new Vector2(
                    _localStartingPos[1].x + Random.Range(-10, 10),
                    _localStartingPos[1].y + Random.Range(-10, 10)
                );
            }
        }

        /// <summary>
        /// The hint shown depends on progress and input mode. Example: progress 0.5 shows hint 1
        /// with a gamepad and hint 3 without; without a gamepad only progress of exactly 1 shows
        /// hint 0.
        /// </summary>
        private void GenerateRandomSolution()
        {
            // Arbitrary Task Progress Value
            float progress = TaskManager.Instance.GetTaskProgressNormalized(_taskType);

            foreach (GameObject solution in _solution)
            {
                solution.SetActive(false);
            }

            if (!_gameManager.IsGamepadConnected)
            {
                _solution[progress == 1f ? 0 : 3].SetActive(true);
            }
            else if (progress >= 0.67f)
            {
                _solution[0].SetActive(true);
            }
            else if (progress >= 0.34)
            {
                _solution[1].SetActive(true);
            }
            else
            {
                _solution[2].SetActive(true);
            }


            bool activeUpDown;
            // A coin flip: integer Random.Range(0, 2) returns 0 or 1. Positions 0 and 5 are shown
            // in both layouts, and only the second shows all six.
            if (Random.Range(0, 2) == 0)
            {
                // active 0, 1, 5 false 2, 3, 4
                activeUpDown = false;

                _inputPos[0].SetActive(true); // CPU on-top
                _inputPos[1].SetActive(true); // O2 Up
                _inputPos[2].SetActive(activeUpDown); // O2 Down
                _inputPos[3].SetActive(activeUpDown); // FAN Up
                _inputPos[4].SetActive(activeUpDown); // FAN Down
                _inputPos[5].SetActive(true); // OFF on-top
            }
            else
            {
                // all active
                activeUpDown = true;

                _inputPos[0].SetActive(true); // CPU on-top
                _inputPos[1].SetActive(activeUpDown); // O2 Up
                _inputPos[2].SetActive(activeUpDown); // O2 Down
                _inputPos[3].SetActive(activeUpDown); // FAN Up
                _inputPos[4].SetActive(activeUpDown); // FAN Down
                _inputPos[5].SetActive(true); // OFF on-top
            }
        }

        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 value = new Vector2(posX, posY) + (new Vector2(pos.x, pos.y)
                                                       - new Vector2(posX, posY));

            float localWidth = canvas.pixelRect.width;
            float localHeight = canvas.pixelRect.height;

            float clampedX;
            float clampedY;

            if (draggingItem)
            {
                // Keeps the chip inside half the canvas pixel size less half its own size;
                // example: a 1920-wide canvas and a 200-wide chip give x between -860 and 860.
                clampedX = Mathf.Clamp(value.x, -((canvas.pixelRect.width / 2) - (dragItemRct.rect.width / 2)),
                                                (canvas.pixelRect.width / 2) - (dragItemRct.rect.width / 2));
                clampedY = Mathf.Clamp(value.y, -((canvas.pixelRect.height / 2) - (dragItemRct.rect.height / 2)),
                    (canvas.pixelRect.height / 2) - (dragItemRct.rect.height / 2));
            }
            else
            {
                clampedX = value.x;
                clampedY = value.y;
            }

            return new Vector2(clampedX, clampedY);
        }

        /// <summary>
        /// Starts dragging a chip and previews it in the current container's slot. Refused when no
        /// container is set, when the slot already holds an Item, when the panel has no children,
        /// or, with a gamepad, when the chip's ID differs from the cursor's task type.
        /// </summary>
        public void GrabChip(GameObject chip)
        {
            if (activeSolutionContainer == null)
            {
                return;
            }

            GameObject itemSlot = activeSolutionContainer.transform.GetChild(0).GetChild(0).gameObject;

            if (itemSlot.GetComponent<Item>()) return;

            if (chip.TryGetComponent(out RectTransform rct))
            {
                _ = chip.TryGetComponent(out ChipHandler chipHandler);
                _ = itemSlot.TryGetComponent(out Image img);

                if (transform.childCount > 0)
                {
                    if (_gameManager.IsGamepadConnected && chip.transform.GetComponent<ChipHandler>().ID !=
                        gamepadCursor.selectionTypeHandler.GamepadTaskType)
                    {
                        return;
                    }
                    shake = false;
                    draggingItem = true;
                    dragItemRct = rct;

                    // GetComponentInParent starts at the chip's parent itself, so the nearest
                    // Image from there upward stops taking raycasts while dragging.
                    if (chip.transform.parent.GetComponentInParent<Image>())
                    {
                        chip.transform.parent.GetComponentInParent<Image>().raycastTarget = false;
                    }
                    chip.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = false;
                    // Runs after the line above, so with Location 0 the same Image is switched off
                    // and straight back on, ending raycastable.
                    chip.transform.GetChild(0).GetChild(chipHandler.Location).GetComponent<Image>().raycastTarget = true;
                }
                else
                {
                    return;
                }

                // The slot shows the dragged chip from grab time, taking the sprite of the Image
                // on chipHandler.Item.
                img.color = Color.white;
                img.sprite = chipHandler.Item.GetComponent<Image>().sprite;
                img.raycastTarget = false;

                ConstantEffectFix constantEffectFix = activeSolutionContainer.transform.GetChild(0).GetComponentInChildren<ConstantEffectFix>();

                if (constantEffectFix != null)
                {
                    constantEffectFix.ResetEffect();
                }
            }
        }

        /// <summary>
        /// Ends a drag and judges the drop. With no container set it returns before touching the
        /// drag state, so draggingItem stays true. Shaking starts even when the slot then turns out
        /// to hold no Item.
        /// </summary>
        public void ReleaseChip(GameObject chip)
        {
            if (activeSolutionContainer == null)
            {
                return;
            }

            shake = true;
            draggingItem = false;

            _ = chip.TryGetComponent(out ChipHandler chipHandler);
            chip.transform.parent.GetComponentInParent<Image>().raycastTarget = false;
            chip.transform.GetChild(0).GetChild(0).GetComponent<Image>().raycastTarget = true;

            GameObject itemSlot = activeSolutionContainer.transform.GetChild(0).GetChild(0).gameObject;

            if (!itemSlot.TryGetComponent(out Item item))
            {
                return;
            }

            itemSlot.transform.GetChild(0).GetComponent<Image>().raycastTarget = true;

            _ = item.Inventory.TryGetComponent(out Image img);

            // A drop is right when the container's first InputPosHandler Location equals the
            // chip's Solution; either way the inventory icon is shown and tinted green or red.
            if (activeSolutionContainer.GetComponentInChildren<InputPosHandler>().Location == chipHandler.Solution)
            {
                _gameManager.MessageManager.DisplaySingleIcon(img.sprite);
                img.color = Color.green;
                activeSolutionContainer.GetComponentInChildren<InputPosHandler>().ShowCheckMark(true);

                ConstantEffectFix constantEffectFix = itemSlot.GetComponent<ConstantEffectFix>();

                if (constantEffectFix != null)
                {
                    constantEffectFix.ResetEffect();
                }
            }
            else
            {
                _gameManager.MessageManager.DisplaySingleIcon(img.sprite);
                img.color = Color.red;
                activeSolutionContainer.GetComponentInChildren<InputPosHandler>().ShowCheckMark(false);
            }

            // The sound follows the container's overall IsSolved result, not only whether this
            // drop matched.
            if (activeSolutionContainer.GetComponentInChildren<InputPosHandler>().IsSolved())
            {
                AudioManager.Instance.Play(sfx[1]);
            }
            else
            {
                AudioManager.Instance.Play(sfx[2]);
            }
        }

        /// <summary>
        /// Sets the container that GrabChip, ReleaseChip and SetSlotsActive act on;
        /// ReleaseSolutionContainer clears it, after which grab and release do nothing.
        /// </summary>
        public void SetSolutionContainer(GameObject container)
        {
            activeSolutionContainer = container;
        }

        public void ReleaseSolutionContainer()
        {
            activeSolutionContainer = null;
        }

        /// <summary>
        /// Runs CheckSolution on every InputPosHandler, inactive ones included, then plays the
        /// final sound, hides and resets the ad spawner and closes at once; closing does not depend
        /// on the results.
        /// </summary>
        public void CheckSolution()
        {
            foreach (InputPosHandler inputPosHandler in GetComponentsInChildren<InputPosHandler>(true))
            {
                inputPosHandler.CheckSolution();
            }

            AudioManager.Instance.Play(sfx[3]);

            if (_gameManager.IsGamepadConnected)
            {
                IronSourceManager.Instance.MinigameAdSpawner.Hide();
            }
            else
            {
                IronSourceManager.Instance.MinigameAdSpawner.HideWithPlayerMove();
            }

            IronSourceManager.Instance.MinigameAdSpawner.Reset();

            CompleteAndClose(0f);
        }

        /// <summary>
        /// Holds the jitter off for the given seconds, then stamps startTime and turns shaking on,
        /// so the return lerp is timed from that moment.
        /// </summary>
        private IEnumerator StartShaking(float time)
        {
            isGoingHome = true;
            yield return new WaitForSeconds(time);

            startTime = Time.time;
            shake = true;
            isGoingHome = false;
        }

        /// <summary>
        /// Updates each slot's first child visibility for a chip, after running every slot's
        /// TryWhenDisabled. If the chip has a ChipHandler, a match between the container's Location
        /// and the chip's Solution shows the first child of white slots whose Location is not 1,
        /// and a mismatch shows it only for Location 1. Without a ChipHandler every slot's first
        /// child is hidden. A container must be set whenever the chip has a ChipHandler.
        /// </summary>
        private void SetSlotsActive(GameObject chip)
        {
            for (int i = 0; i < _startingPos.Length; i++)
            {
                GameObject itemSlot = _startingPos[i];
                ChipHandler slotChip = itemSlot.GetComponent<ChipHandler>();

                slotChip.TryWhenDisabled();
            }

            bool isAttached = false;

            if (chip.TryGetComponent(out ChipHandler chipHandler))
            {
                // The test does not depend on the slot, so for any non-empty slot list isAttached
                // is true exactly when the locations match.
                for (int i = 0; i < _startingPos.Length; i++)
                {
                    GameObject itemSlot = _startingPos[i];
                    ChipHandler slotChip = itemSlot.GetComponent<ChipHandler>();

                    if (activeSolutionContainer.GetComponentInChildren<InputPosHandler>().Location == chipHandler.Solution)
                    {
                        isAttached = true;
                    }
                }

                if (isAttached)
                {
                    for (int i = 0; i < _startingPos.Length; i++)
                    {
                        GameObject itemSlot = _startingPos[i];
                        ChipHandler slotChip = itemSlot.GetComponent<ChipHandler>();

                        // Only slots whose first child Image is exactly white are touched; the
                        // others keep their current visibility.
                        if (slotChip.transform.GetChild(0).GetComponent<Image>().color == Color.white)
                        {
                            if (slotChip.Location != 1) slotChip.GetComponent<Transform>().GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _startingPos.Length; i++)
                    {
                        GameObject itemSlot = _startingPos[i];
                        ChipHandler slotChip = itemSlot.GetComponent<ChipHandler>();

                        if (slotChip.transform.GetChild(0).GetComponent<Image>().color == Color.white)
                        {
                            if (slotChip.Location == 1) slotChip.GetComponent<Transform>().GetChild(0).gameObject.SetActive(true);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < _startingPos.Length; i++)
                {
                    GameObject itemSlot = _startingPos[i];
                    ChipHandler slotChip = itemSlot.GetComponent<ChipHandler>();

                    slotChip.GetComponent<Transform>().GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>The gamepad's cursor comes on (the closing disconnect puts it off).</summary>
        public void OnGamepadConnected()
        {
            gamepadCursor.enabled = true;
        }

        /// <summary>
        /// While the panel is closing, only the cursor is switched off. Otherwise the cursor is
        /// rebound to the nearest task panel's canvas and to the RectTransform three first children
        /// down, then updated at once.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            if (closingPanel)
            {
                gamepadCursor.enabled = false;
                return;
            }

            // set canvas again since it gets overwritten by InputProcessing
            gamepadCursor.SetCanvasAndPanel(
                _gameManager.MiniGameHandler.ClosestTaskPanel.GetComponentInChildren<Canvas>(),
                _gameManager.MiniGameHandler.ClosestTaskPanel.transform.transform.GetChild(0).GetChild(0).GetChild(0)
                    .GetComponent<RectTransform>(), false);
            gamepadCursor.HandleGamepadCursor();
        }
    }
}
