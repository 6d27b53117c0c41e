/*
 * Runs a task in which money bills are dragged into a pouch. Each frame, Update checks every
 * bill's collider against the pouch collider, reparents each bill between the pouch and the money
 * container, and completes the task once every bill is flagged as in the bag. Awake builds the
 * draggables, origins, bag flags and move timers once, all indexed like moneyObjects. OnEnable
 * only picks a starting gamepad index after a frame. GrabObject starts a 0.25-second timer; while
 * it runs, the contact check is skipped, and a bill still outside the pouch after it runs out is
 * put back at its origin. CheckWin and a drag over a Scoone object both release the held bill.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MakeWithdrawal: DraggableTaskPanel, IGamepadCursor {

    [SerializeField] private GameObject[] moneyObjects;
    [SerializeField] private RectTransform pouchTrigger;
    [SerializeField] private RectTransform pouch;
    [SerializeField] private RectTransform moneyContainer;
    [SerializeField] private RectMask2D moneyMask;
    [SerializeField] private SfxGroup sfx;

    // Private variables
    private DraggableItem item;
    /// <summary>
    /// The bills' local start positions, used as reset targets.
    /// </summary>
    private Vector2[] moneyOrigins;
    /// <summary>
    /// One flag per bill, set while that bill's collider touches the pouch collider.
    /// </summary>
    private bool[] inBag;
    /// <summary>
    /// Seconds left before the pouch check applies to a bill again after it is grabbed.
    /// </summary>
    private float[] moveTimer;

    protected override void Awake() {
        base.Awake();
        draggables = new DraggableItem[moneyObjects.Length];
        moneyOrigins = new Vector2[moneyObjects.Length];
        inBag = new bool[moneyObjects.Length];
        moveTimer = new float[moneyObjects.Length];
        for (int i = 0; i < moneyObjects.Length; i++) {
            draggables[i] = new DraggableItem(moneyObjects[i].GetComponent<RectTransform>(), this, false, gamepadEnabled: true);
            moneyOrigins[i] = moneyObjects[i].transform.localPosition;
            inBag[i] = false;
            moveTimer[i] = 0f;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        IEnumerator WaitBeforeEnabling() {
            yield return null;
            if (done) {
                gameObject.SetActive(false);
                yield break;
            }
            // The gamepad starts on the last bill. With five bills, gamepadIndex is 4.
            gamepadIndex = moneyObjects.Length - 1;
        }
        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        if (draggables != null && gamepadIndex != -1 && !done) {
            for (int i = 0; i < draggables.Length; i++) {
                // Only the bill stored in item, the last one grabbed or released, is put back at
                // its origin.
                if (draggables[i] == item) {
                    moneyObjects[i].transform.localPosition = moneyOrigins[i];
                }
            }
        }
    }

    private void Update() {
        if (currentDragging != null) {
            if (!didMove) {
                // Tutorial
                tutorialCanvas.ShowTutorial(1);
            }
            do {
                Ray ray = Camera.main.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
                RaycastHit2D hit;

                // Did the mouse ray hit someone?
                LayerMask mask = LayerMask.GetMask("Props");
                if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                    if (hit.transform.gameObject.GetComponent("Scoone")) {
                        ReleaseObject();
                    }
                }
            } while (false);
        }

        // Update positions, money container mask, and money amount
        uint totalMoney = 0;
        // The pouch's collider is looked up again every frame from the first PouchCollider under
        // the pouch.
        PouchCollider pouchCollider = pouch.GetComponentInChildren<PouchCollider>();
        for(int i = 0; i < moneyObjects.Length; i++) {
            if(moveTimer[i] > 0f) {
                // Once the timer crosses zero, a bill not already flagged as bagged is sent home.
                // At 60 frames per second, 0.25 seconds is about 15 frames.
                moveTimer[i] -= Time.deltaTime;
                // Send back if not in pouch
                if (moveTimer[i] <= 0f && !inBag[i]) {
                    moneyObjects[i].transform.localPosition = moneyOrigins[i];
                }
            }

            // After the timer, contact decides each frame. A touching bill is flagged and parented
            // to the pouch. A bill that has just left the pouch is unflagged, reset and parented
            // back to the container. Any other bill is held at its origin.
            if (moveTimer[i] <= 0f) {
                // Check if still in pouch
                if (moneyObjects[i].GetComponent<Collider2D>().IsTouching(pouchCollider.GetComponent<Collider2D>())) {
                    inBag[i] = true;
                    try {
                        // The bill's label text is parsed as an unsigned number. Text that is not
                        // a number, or is too large, throws and is ignored, so that bill adds
                        // nothing to the sum.
                        totalMoney += uint.Parse(moneyObjects[i].GetComponentInChildren<TextMeshProUGUI>().text);
                    } catch (System.Exception) { }
                    // Passing true keeps the bill's world position while it changes parent.
                    moneyObjects[i].transform.SetParent(pouch, true);
                } else if(inBag[i]) {
                    inBag[i] = false;
                    moneyObjects[i].transform.localPosition = moneyOrigins[i];
                    moneyObjects[i].transform.SetParent(moneyContainer, true);
                } else {
                    moneyObjects[i].transform.localPosition = moneyOrigins[i];
                }
            }
        }
        // The container's lower offset follows the mask's world y minus its bottom padding
        // (padding.y in RectMask2D).
        moneyContainer.offsetMin = new Vector2(moneyContainer.offsetMin.x, moneyMask.rectTransform.position.y - moneyMask.padding.y);

        // Every bill in the pouch: the withdrawal is made.
        if (!done && System.Array.TrueForAll(inBag, bagged => bagged)) {
            done = true;
            CompleteTask();
        }
    }

    public void CheckWin() {
        // The dragged item's world position is converted into pouchTrigger's local space and
        // tested against its rect.
        if (currentDragging != null && pouchTrigger.rect.Contains(pouchTrigger.InverseTransformPoint(((RectTransform)currentDragging.item).position))) {
            item = currentDragging;
            ReleaseObject();
        }
    }

    public void GrabObject(int index) {
        inBag[index] = false;
        item = draggables[index];
        // During this short grace period the bill is left where it is dragged, before the pouch
        // check resumes.
        moveTimer[index] = 0.25f;
        moneyObjects[index].transform.SetParent(moneyContainer, true);
        GrabItemGamepad(draggables[index]);
    }

    public void ReleaseObject() {
        ReleaseItem(item, null, null);
    }

    public void OnGamepadConnected() {

    }

    public void OnGamepadDisconnected(bool closingPanel) {
        if (gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            if (currentDragging != null) {
                // A bill still held when the gamepad disconnects is released, and HoldEvent is
                // told whether a drag was in progress.
                ReleaseItem(item, it => it.transform.localPosition = moneyOrigins[0]);
                TaskManager.Instance.HoldEvent(true);
            } else {
                TaskManager.Instance.HoldEvent(false);
            }

            UpdateGamepadTaskHelper(draggables[0]);

            if (closingPanel) {
                // Closing the panel clears gamepadIndex, which turns off the gamepadIndex != -1
                // checks, and restores the saved close position.
                gamepadIndex = -1;
                TaskManager.Instance.SetClosePosition(storedClosePosition);
            }

            // The saved close position is reset to NaN after every handled disconnect.
            storedClosePosition = new(float.NaN, float.NaN);
        }
    }
}
