/*
 * Runs a task in which a key is dragged onto its trigger. When the key's screen point enters that
 * rect, the key is released where it is, a sound plays and the task completes. A drag over a
 * Scoone object on the "Props" layer sends the key back to its origin instead. The mouse runs this
 * check in Update and the matching gamepad runs it in OnGamepadUpdate. Setup runs one frame after
 * enabling and builds the single key draggable. While grabbing, or while a gamepad is connected,
 * the close position points at the trigger's world position, and on disconnect it is restored only
 * when the panel is closing.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OpenJailDoor: DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate {

    [SerializeField] private Sprite[] keySprites;
    [SerializeField] private Image keyImage;
    [SerializeField] private RectTransform keyTrigger;
    [SerializeField] private SfxGroup sfx;
    private DraggableItem key;
    private Vector2 keyOrigin;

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
            draggables = new[] {
                new DraggableItem(keyImage.GetComponent<RectTransform>(), this, false, gamepadEnabled: true),
            };
            key = draggables[0];
            gamepadIndex = 0;
            // The origin is stored as an anchored position, and both ReleaseKey and OnDisable
            // restore it in that same space.
            keyOrigin = keyImage.GetComponent<RectTransform>().anchoredPosition;
        }
        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        if (draggables != null && gamepadIndex != -1 && !done) {
            if (draggables[gamepadIndex] == key) {
                keyImage.GetComponent<RectTransform>().anchoredPosition = keyOrigin;
            }
        }
    }

    private void Update() {
        if (currentDragging != null) {
            Ray ray = Camera.main.ScreenPointToRay(UnityEngine.InputSystem.Mouse.current.position.ReadValue());
            RaycastHit2D hit;
            if (!didMove) {
                tutorialCanvas.ShowTutorial(1);
            }
            // Did the mouse ray hit someone?
            LayerMask mask = LayerMask.GetMask("Props");
            if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                if (hit.transform.gameObject.GetComponent("Scoone")) {
                    ReleaseKey();
                }
            }
            // The key brought onto its lock opens the door: it stays there and the task is done.
            if (currentDragging == key && RectTransformUtility.RectangleContainsScreenPoint(keyTrigger, RectTransformUtility.WorldToScreenPoint(null, keyImage.rectTransform.position), null)) {
                // The cast selects the ReleaseItem overload that takes an Action<GameObject>.
                // Passing null gives no callback, so the key stays on its lock.
                ReleaseItem(key, (System.Action<GameObject>)null);
                done = true;
                sfx.Play();
                CompleteTask();
            }
        }
    }

    public void GrabKey() {
        storedClosePosition = TaskManager.Instance.GetClosePosition();
        // This uses the trigger's world position, saved just before into storedClosePosition.
        TaskManager.Instance.SetClosePosition(keyTrigger.position);
        GrabItemGamepad(key);
    }

    public void ReleaseKey() {
        ReleaseItem(key, keyOrigin);
    }

    public void OnGamepadConnected() {
        if (gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            // Connecting a gamepad saves and moves the close position in the same way as GrabKey.
            storedClosePosition = TaskManager.Instance.GetClosePosition();
            TaskManager.Instance.SetClosePosition(keyTrigger.position);
        }
    }

    public void OnGamepadDisconnected(bool closingPanel) {
        // Only a disconnect that closes the panel restores the saved close position.
        if (closingPanel && gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            TaskManager.Instance.SetClosePosition(storedClosePosition);
        }
    }

    public void OnGamepadUpdate() {
        if (!didMove) {
            // Tutorial
            tutorialCanvas?.ShowTutorial(1);
        }

        do {
            Ray ray;
            RaycastHit2D hit;
            // Only the gamepad whose device id matches the cursor at gamepadIndex builds the ray.
            // Otherwise the loop breaks without a hit test.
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
                    ReleaseKey();
                }
            }
        } while (false);
    }
}
