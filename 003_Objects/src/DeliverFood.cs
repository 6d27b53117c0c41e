/*
 * Runs a drag task with one food item that the player moves by mouse or gamepad cursor. The task
 * completes when a ray from the cursor hits an object on the "Props" layer that has a Scoone
 * component. OnEnable waits one frame, then builds the one-item draggables array and records where
 * the food starts. OnDisable puts the food back at that spot if the task is unfinished. GrabFood
 * moves the task manager's close position to the hand anchor after saving the old value, and
 * ReleaseFood restores that saved value, so a release is only meaningful after a grab.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class DeliverFood: DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate {

    [SerializeField] private RectTransform handAnchor;
    [SerializeField] private GameObject foodObject;
    private DraggableItem food;
    private Vector2 foodOrigin;

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Setup runs one frame after enabling. A task that is already done deactivates the panel
        // instead of rebuilding its draggables.
        IEnumerator WaitBeforeEnabling() {
            yield return null;
            if (done) {
                gameObject.SetActive(false);
                yield break;
            }
            draggables = new[] {
                new DraggableItem(foodObject.GetComponent<RectTransform>(), this, false, gamepadEnabled: true),
            };
            food = draggables[0];
            gamepadIndex = 0;
            // This local position is the reset target for both OnDisable and ReleaseFood.
            foodOrigin = foodObject.transform.localPosition;
        }
        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        // The null check skips the reset when the disable happens before the deferred setup has
        // run. With a single draggable, index 0 is the food.
        if(draggables != null && gamepadIndex != -1 && !done) {
            if (draggables[gamepadIndex] == food) {
                foodObject.transform.localPosition = foodOrigin;
            }
        }
    }

    private void Update() {
        if (currentDragging != null) {
            if (!didMove) {
                // Tutorial
                tutorialCanvas.ShowTutorial(1);
            }
            // The do/while(false) runs its body exactly once.
            do {
                Ray ray = Camera.main.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
                RaycastHit2D hit;

                // Did the mouse ray hit someone?
                LayerMask mask = LayerMask.GetMask("Props");
                // The ray has unlimited length and is masked to "Props". A null collider means
                // nothing on that layer lies under the cursor.
                if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                    if (hit.transform.gameObject.GetComponent("Scoone")) {
                        DeliverToScoone();
                    }
                }
            } while (false);

        }
    }

    public void GrabFood() {
        storedClosePosition = TaskManager.Instance.GetClosePosition();
        TaskManager.Instance.SetClosePosition(handAnchor.anchoredPosition);
        GrabItemGamepad(food);
    }

    public void ReleaseFood() {
        TaskManager.Instance.SetClosePosition(storedClosePosition);
        ReleaseItem(food, foodOrigin);
    }

    /// <summary>The food let go on a Scoone is delivered: the task is done.</summary>
    private void DeliverToScoone() {
        // The food is released back to foodOrigin before done is set and the task completes.
        ReleaseFood();
        done = true;
        CompleteTask();
    }

    public void OnGamepadConnected() {
        // The helper coroutine is started only while the panel is active, set up and unfinished,
        // because a coroutine cannot start on an inactive GameObject.
        if (gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            StartCoroutine(OnGamepadConnectedHelper());
        }
    }

    public void OnGamepadDisconnected(bool closingPanel) {
        OnGamepadDisconnectedHelper(closingPanel);
    }

    public void OnGamepadUpdate() {
        if (!didMove) {
            // Tutorial
            tutorialCanvas?.ShowTutorial(1);
        }

        do {
            Ray ray;
            RaycastHit2D hit;
            // Only the gamepad whose device id matches the cursor assigned to gamepadIndex drives
            // the ray. Any other case breaks out of the one-pass loop.
            if (gamepadIndex != -1 &&
                UnityEngine.InputSystem.Gamepad.current != null &&
                UnityEngine.InputSystem.Gamepad.current.deviceId == GamepadCursorCanvas.Instance.GetGamepadDeviceId(gamepadIndex)) {
                ray = Camera.main.ScreenPointToRay(GamepadCursorCanvas.Instance.GetCursorPosition(gamepadIndex));
            } else {
                break;
            }

            // Did the gamepad's cursor ray hit someone?
            LayerMask mask = LayerMask.GetMask("Props");
            if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                if (hit.transform.gameObject.GetComponent("Scoone")) {
                    DeliverToScoone();
                }
            }
        } while (false);
    }
}
