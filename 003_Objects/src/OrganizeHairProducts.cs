/*
 * Runs a shelf-sorting task that pairs bottles with logos. The draggables array lists the children
 * of "Hair Products" first and then the logo images, so an index below the child count is a bottle
 * and any higher index is logos[index - childCount]. When the left mouse button is released over a
 * "Props" collider with an ObjectAnchor, the anchor's RectDropSocket checks whether the held
 * item's partner with the same index sits in that socket. The result is stored in bottleValidity
 * and the anchor's label turns green or red. A green result lights the matching shelf and checks
 * for a win. PickUpBottle, ReleaseBottle and SetAnchor keep the task manager's close position and
 * close button in step with the held item, and the task completes once every bottleValidity entry
 * is true.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Objects;
using UnityEngine.UI;

public class OrganizeHairProducts: DraggableTaskPanel, IGamepadCursor {
    [SerializeField] private Sprite[] logoSprites;
    [SerializeField] private RectTransform[] bottleAnchors;
    [SerializeField] private Image[] bottleAnchorLabels;
    [SerializeField] private Image[] logos;
    [SerializeField] private AudioClip[] sfx;
    [SerializeField] private AudioClip[] pickupSfx;

    // Private variables
    private Vector2[] bottles;
    private DraggableItem bottle;
    private GameObject heldBottle;
    /// <summary>
    /// One flag per bottle index, true while that bottle's pairing is confirmed.
    /// </summary>
    private bool[] bottleValidity;
    /// <summary>
    /// Indexed like bottleAnchors. Array.IndexOf on it turns an anchor object into its anchor
    /// number.
    /// </summary>
    private GameObject[] anchorsUsed;
    /// <summary>
    /// The anchor most recently passed to SetAnchor, or found in PickUpBottle.
    /// </summary>
    private RectTransform objectAnchor;

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();

        IEnumerator WaitBeforeEnabling() {
            yield return null;
            if (done) {
                gameObject.SetActive(false);
                yield break;
            }
            // For example, 4 bottle children and 4 logos give 8 entries: indices 0 to 3 are
            // bottles and 4 to 7 are logos 0 to 3.
            draggables = new DraggableItem[transform.Find("Hair Products").childCount + logos.Length];
            for (int i = 0; i < draggables.Length; i++) {
                if (i < transform.Find("Hair Products").childCount) {
                    draggables[i] = new DraggableItem(transform.Find("Hair Products").transform.GetChild(i).GetComponent<RectTransform>(), this, handleOutside: false, gamepadEnabled: true);
                    // Bottle i gets logoSprites[i], so later Array.IndexOf(logoSprites, sprite)
                    // recovers a bottle's index from its sprite.
                    draggables[i].item.GetComponent<Image>().sprite = logoSprites[i];
                } else {
                    draggables[i] = new DraggableItem(logos[i - transform.Find("Hair Products").childCount].rectTransform, this, handleOutside: false, gamepadEnabled: true);
                    // Force canvas group disable
                    Destroy(logos[i - transform.Find("Hair Products").childCount].GetComponent<CanvasGroup>());
                }
            }

            if (bottleValidity == null) {
                // Both arrays are created only once, so their contents survive the panel being
                // disabled and enabled again. Their size is the number of bottle children.
                bottleValidity = new bool[draggables.Length - logos.Length];
            }
            if (anchorsUsed == null) {
                anchorsUsed = new GameObject[draggables.Length - logos.Length];
            }

            // Assigning transform.position to a Vector2 keeps only x and y.
            bottles = new Vector2[] {
                transform.Find("Hair Products/Sovereign Ink and Dye").position,
                transform.Find("Hair Products/Sharon's Extra Hold Spray").position,
                transform.Find("Hair Products/Buggie Fix It Now!").position,
                transform.Find("Hair Products/Scoone Shampoo").position,
            };

            gamepadIndex = 0;
        }

        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        if (draggables != null && gamepadIndex != -1 && !done) {
            if (heldBottle) {
                // The held bottle's task button, found by the name "Button Task 7 " + bottle name
                // + "(Clone)", is made interactable again and set back as the current close
                // button.
                GameObject.Find("Button Task 7 " + heldBottle.name + "(Clone)").GetComponent<Button>().interactable = true;
                TaskManager.Instance.SetCurrentTaskCloseButton(GameObject.Find("Button Task 7 " + heldBottle.name + "(Clone)").GetComponent<Button>());
                // The held item's index among the bottle children is found by its Image. A held
                // logo gives -1 and is not moved.
                int heldIndex = System.Array.IndexOf(transform.Find("Hair Products").Cast<Transform>().Select(x => x.GetComponent<Image>()).ToArray(), heldBottle.GetComponent<Image>());
                if (heldIndex != -1) {
                    heldBottle.transform.position = bottles[heldIndex];
                }

                // When the close position's y is below zero, the "Close Task Debugger" object is
                // given a NaN local position.
                if (TaskManager.Instance.GetClosePosition().y < 0) {
                    GameObject.Find("ScooneHolder/Scoone Canvas (Overworld)").transform.Find("Close Task Debugger").localPosition = new Vector2(float.NaN, float.NaN);
                }

                // Every anchor whose socket holds no logo is shown with its red sprite.
                foreach (RectTransform anchor in bottleAnchors) {
                    if (!logos.Any(x => anchor.GetComponent<RectDropSocket>().CheckItemInSocket((RectTransform)x.transform))) {
                        anchor.parent.GetComponent<Image>().sprite = anchor.GetComponent<RectDropSocket>().redSprite;
                    }
                }
            }
        }
        // heldBottle is cleared on every disable, even when the block above is skipped.
        heldBottle = null;
    }

    private void Update() {
        // This runs only on the frame the left button is released, after setup, and while the task
        // is unfinished.
        if (UnityEngine.InputSystem.Mouse.current.leftButton.wasReleasedThisFrame && draggables != null && gamepadIndex != -1 && !done) {
            Ray ray = Camera.main.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            RaycastHit2D hit;

            // Did the mouse ray hit someone?
            LayerMask mask = LayerMask.GetMask("Props");
            if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                // Check if a valid bottle is dropped
                if (hit.transform.GetComponent<ObjectAnchor>()) {
                    // The hit anchor becomes objectAnchor, and the close position moves to its
                    // socket.
                    SetAnchor(hit.collider.GetComponent<ObjectAnchor>().anchor);
                    if (heldBottle != null) {
                        int bottleIndex = Array.IndexOf(transform.Find("Hair Products").Cast<Transform>().Select(x => x.GetComponent<Image>()).ToArray(), heldBottle.GetComponent<Image>());
                        // An index of -1 means the held item is not a bottle child, so the logo
                        // branch below handles it.
                        if (bottleIndex != -1) {
                            // Logo anchor
                            // Logo number is bottleIndex, bottle number is anchor number
                            if (objectAnchor.GetComponent<RectDropSocket>().CheckItemInSocket(logos[bottleIndex].transform as RectTransform)) {
                                bottleValidity[bottleIndex] = true;
                                objectAnchor.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().greenSprite;
                                SetShelvesActive(logos[bottleIndex]);
                                CheckWin();
                            } else {
                                bottleValidity[bottleIndex] = false;
                                objectAnchor.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().redSprite;

                                // On a mismatch, if this anchor appears in anchorsUsed, the first
                                // bottle child found in that anchor's socket is sent back to its
                                // start and its flag is cleared.
                                int replaceIndex = Array.IndexOf(anchorsUsed, objectAnchor.gameObject);
                                if (replaceIndex != -1) {
                                    int replaceBottleIndex = -1;
                                    foreach (Image ii in transform.Find("Hair Products").Cast<Transform>().Select(x => x.GetComponent<Image>())) {
                                        if (bottleAnchors[replaceIndex].GetComponent<RectDropSocket>().CheckItemInSocket(ii.transform as RectTransform)) {
                                            replaceBottleIndex = Array.IndexOf(transform.Find("Hair Products").Cast<Transform>().Select(x => x).ToArray(), ii.transform);
                                            break;
                                        }
                                    }
                                    if (replaceBottleIndex != -1) {
                                        transform.Find("Hair Products").GetChild(replaceBottleIndex).position = bottles[replaceBottleIndex];
                                        bottleValidity[replaceBottleIndex] = false;
                                    }
                                }
                            }
                        } else {
                            // Bottle check
                            bottleIndex = Array.IndexOf(logos, heldBottle.GetComponent<Image>());
                            // For a held logo, the index comes from logos. The logo is valid when
                            // the bottle child with the same index is in the socket.
                            if (bottleIndex != -1) {
                                if (objectAnchor.GetComponent<RectDropSocket>().CheckItemInSocket(transform.Find("Hair Products").GetChild(bottleIndex) as RectTransform)) {
                                    bottleValidity[bottleIndex] = true;
                                    objectAnchor.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().greenSprite;
                                    SetShelvesActive(heldBottle.GetComponent<Image>());
                                    CheckWin();
                                } else {
                                    bottleValidity[bottleIndex] = false;
                                    objectAnchor.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().redSprite;

                                    // Same replacement step as for a held bottle: the first bottle
                                    // child found in this anchor's socket is sent back and its
                                    // flag is cleared.
                                    int replaceIndex = Array.IndexOf(anchorsUsed, objectAnchor.gameObject);
                                    if (replaceIndex != -1) {
                                        int replaceBottleIndex = -1;
                                        foreach (Image ii in transform.Find("Hair Products").Cast<Transform>().Select(x => x.GetComponent<Image>())) {
                                            if (bottleAnchors[replaceIndex].GetComponent<RectDropSocket>().CheckItemInSocket(ii.transform as RectTransform)) {
                                                replaceBottleIndex = Array.IndexOf(transform.Find("Hair Products").Cast<Transform>().Select(x => x).ToArray(), ii.transform);
                                                break;
                                            }
                                        }
                                        if (replaceBottleIndex != -1) {
                                            transform.Find("Hair Products").GetChild(replaceBottleIndex).position = bottles[replaceBottleIndex];
                                            bottleValidity[replaceBottleIndex] = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                } else {
                    // A "Props" collider without an ObjectAnchor has its DragHandler's held flag
                    // cleared, and the held item is grabbed again through the gamepad path.
                    hit.collider.GetComponent<DragHandler>().held = false;
                    if (heldBottle != null) {
                        GrabItemGamepad(bottle);
                    }
                }
            }
        }
    }

    public void PickUpBottle(GameObject bottleObject) {
        // The draggable for the picked object is found by matching Image components, and only
        // while gamepadIndex is set.
        if (gamepadIndex != -1) {
            for (int i = 0; i < draggables.Length; i++) {
                if (((RectTransform)draggables[i].item).GetComponent<Image>() == bottleObject.GetComponent<Image>()) {
                    bottle = draggables[i];
                    break;
                }
            }
        }

        heldBottle = bottleObject;
        // The picked bottle's task button is locked while it is held, and the bottle's own Button
        // becomes the close button.
        GameObject.Find("Button Task 7 " + bottleObject.name + "(Clone)").GetComponent<Button>().interactable = false;
        TaskManager.Instance.SetCurrentTaskCloseButton(bottleObject.GetComponent<Button>());

        for (int i = 0; i < bottleAnchors.Length; i++) {
            // Anchor i applies only when it has an anchorsUsed entry and the picked sprite is
            // logoSprites[i], that is, when the object is bottle i.
            if(anchorsUsed[i] != null && bottleObject.GetComponent<Image>().sprite == logoSprites[i]) {
                objectAnchor = anchorsUsed[i].GetComponent<RectTransform>();
                SetAnchor(objectAnchor);
                if(objectAnchor.GetComponent<RectDropSocket>().CheckItemInSocket(bottleObject.GetComponent<RectTransform>())) {
                    // The flag index comes from the sprite's position in logoSprites, which
                    // matches the bottle index set in OnEnable.
                    bottleValidity[System.Array.IndexOf(logoSprites, bottleObject.GetComponent<Image>().sprite)] = true;
                    bottleObject.transform.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().greenSprite;
                    SetShelvesActive(bottleObject.GetComponent<Image>());
                } else {
                    bottleObject.transform.parent.GetComponent<Image>().sprite = objectAnchor.GetComponent<RectDropSocket>().redSprite;
                }
            }
        }
        // When no anchor has been assigned yet, the close position moves to the matching child of
        // "Hair Products" under the parent transform. The old value is saved only if its y is not
        // negative.
        if(objectAnchor == null) {
            if(TaskManager.Instance.GetClosePosition().y >= 0){
                storedClosePosition = TaskManager.Instance.GetClosePosition();
            }
            TaskManager.Instance.SetClosePosition(transform.parent.Find("Hair Products").GetChild(System.Array.IndexOf(logoSprites, bottleObject.GetComponent<Image>().sprite)).position);
            // Every Hover under this panel records its current world position as its gamepad test
            // position.
            foreach (var ii in transform.GetComponentsInChildren<Hover>()) {
                ii.gamepadTestPosition = ii.transform.position;
            }
        }

        // Random.Range with int bounds excludes the upper bound, so any pickup clip can play. It
        // plays at the world origin at the settings' sfx volume.
        AudioSource.PlayClipAtPoint(pickupSfx[UnityEngine.Random.Range(0, pickupSfx.Length)], Vector3.zero, GameSettings.Instance.sfxVolume);
    }

    public void ReleaseBottle() {
        if (heldBottle != null) {
            for (int i = 0; i < draggables.Length; i++) {
                if (heldBottle.GetComponent<Image>() == ((RectTransform)draggables[i].item).GetComponent<Image>()) {
                    // The held item's draggable is made current before it is released to (-1, -1).
                    currentDragging = draggables[i];
                    ReleaseItem(draggables[i], new Vector2(-1, -1));
                    break;
                }
            }
            // As in SetAnchor and PickUpBottle, only a saved close position with a non-negative y
            // is restored.
            if(storedClosePosition.y >= 0) {
                TaskManager.Instance.SetClosePosition(storedClosePosition);
            }
            heldBottle = null;
        }
    }

    private void CheckWin() {
        // All returns true for an empty array, so a panel without bottles would complete on its
        // first check.
        if (bottleValidity.All(x => x)) {
            done = true;
            // Completion here always goes through DisableGamepadTask, which is asked to send the
            // completion message and skip the completion sound.
            DisableGamepadTask(sendMessageOnComplete: true, playCompleteSfx: false);
            StartCoroutine(TaskManager.Instance.BlinkButton(delay: 2f));
        }
    }

    private void SetShelvesActive(Image logo) {
        int index = System.Array.IndexOf(logoSprites, logo.sprite);
        // The shelves are the children of the first child of the first active "Shelves" child
        // whose name starts with "Expand".
        Transform[] shelves = transform.Find("Shelves").Cast<Transform>().First(x => x.gameObject.activeSelf && x.name.StartsWith("Expand")).GetChild(0).Cast<Transform>().ToArray();
        // The shelf whose name ends in the digit index + 1 starts glowing. For example, a logo at
        // sprite index 2 lights the shelf whose name ends in "3".
        shelves.Select(x => x.GetComponent<Animator>()).First(x => x.name[x.name.Length - 1].ToString() == (index + 1).ToString()).SetBool("isGlowing", true);
    }

    public void OnGamepadConnected() {
        
    }

    public void OnGamepadDisconnected(bool closingPanel) {
    }

    public void SetAnchor(RectTransform anchor) {
        objectAnchor = anchor;
        // The current close position is saved only when its y is not negative, so a negative value
        // never overwrites a saved one.
        if (TaskManager.Instance.GetClosePosition().y >= 0) {
            storedClosePosition = TaskManager.Instance.GetClosePosition();
        }
        TaskManager.Instance.SetClosePosition(objectAnchor.GetComponent<RectDropSocket>().GetSocket().position);
        foreach (var ii in transform.GetComponentsInChildren<Hover>()) {
            ii.gamepadTestPosition = ii.transform.position;
        }
    }
}
