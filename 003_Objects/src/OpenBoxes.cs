/*
 * Runs a task in which a crowbar is dragged onto the box's open trigger. When the crowbar's screen
 * point enters that rect, the crowbar is released, the box opens and the task completes. Opening
 * swaps the box's colliders, widens the crowbar hitbox, enables the gamepad evidence mini-game,
 * alerts the sprite game with the content sprites, and gives the content image its own material.
 * Setup runs one frame after enabling and builds the single crowbar draggable and its origin.
 * While a gamepad is connected, the task manager's close position points at the trigger's UI
 * collider, and it is restored on disconnect only when the panel is closing.
 */
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OpenBoxes: DraggableTaskPanel, IGamepadCursor {

    [SerializeField] private Sprite[] contentSprites;
    [SerializeField] private Image contentImage;
    [SerializeField] private GameObject crowbarObject;
    [SerializeField] private GameObject[] boxTops;
    [SerializeField] private RectTransform openTrigger;
    [SerializeField] private RectTransform crowbarHitbox;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] private EdgeCollider2D edgeCollider;
    [SerializeField] private PolygonCollider2D openCollider;
    private DraggableItem crowbar;
    private Vector2 crowbarOrigin;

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
                new DraggableItem(crowbarObject.GetComponent<RectTransform>(), this, false, gamepadEnabled: true),
            };
            crowbar = draggables[0];
            gamepadIndex = 0;
            // This local position is the reset target for both ReleaseCrowbar and OnDisable.
            crowbarOrigin = crowbarObject.transform.localPosition;
        }
        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        if (draggables != null && gamepadIndex != -1 && !done) {
            // With a single draggable at index 0, this always compares against the crowbar.
            if (draggables[gamepadIndex] == crowbar) {
                crowbarObject.transform.localPosition = crowbarOrigin;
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
            // A drag over a Scoone object on the "Props" layer sends the crowbar back to its
            // origin.
            if ((hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity, mask)).collider != null) {
                if (hit.transform.gameObject.GetComponent("Scoone")) {
                    ReleaseCrowbar();
                }
            }
            // The crowbar brought onto the box's trigger prises it open: the task is done.
            if (currentDragging == crowbar && RectTransformUtility.RectangleContainsScreenPoint(openTrigger, RectTransformUtility.WorldToScreenPoint(null, crowbarObject.transform.position), null)) {
                ReleaseCrowbar();
                OpenBox();
                // done is set only after OpenBox has run, so the panel's setup and reset checks
                // treat the task as finished from then on.
                done = true;
                CompleteTask();
            }
        }
    }

    private void OpenBox() {
        InternalGameMessageSender.Instance.PlayAnimation();
        // The edge collider is turned off and the open collider turned on, so the box's collision
        // shape matches its opened state.
        edgeCollider.enabled = false;
        openCollider.enabled = true;
        // The hitbox grows 45 units wider each time this runs. It runs once, because done is set
        // right after.
        crowbarHitbox.sizeDelta += new Vector2(45, 0);

        EnableEvidenceTaskGamepad(
            itemDetails: new[] { crowbarHitbox },
            spriteGame: true,
            itemIndex: 3,
            isInvestigation: false
        );

        AlertSpriteGame(contentSprites, false, false);
        // Assigning a new Material copies the shared one, so the _MyTime value set below changes
        // only this image.
        contentImage.material = new Material(contentImage.material);
        // The material is stamped with Time.time at the moment the box opens.
        contentImage.material.SetFloat("_MyTime", Time.time);
        MessageTracker.Instance.SendMessage("13009");
    }

    public void GrabCrowbar() {
        // The current close position is saved before the close position is moved to the trigger,
        // so that the saved value can later be restored.
        storedClosePosition = TaskManager.Instance.GetClosePosition();
        TaskManager.Instance.SetClosePosition(openTrigger.GetComponent<RectCollider>().GetUICollider().transform.localPosition);
        GrabItemGamepad(crowbar);
    }

    public void ReleaseCrowbar() {
        ReleaseItem(crowbar, crowbarOrigin);
    }

    public void OnGamepadConnected() {
        if (gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            // Connecting a gamepad saves and moves the close position in the same way as
            // GrabCrowbar.
            storedClosePosition = TaskManager.Instance.GetClosePosition();
            TaskManager.Instance.SetClosePosition(openTrigger.GetComponent<RectCollider>().GetUICollider().transform.localPosition);
        }
    }

    public void OnGamepadDisconnected(bool closingPanel) {
        if (closingPanel && gameObject.activeInHierarchy && gamepadIndex != -1 && !done) {
            TaskManager.Instance.SetClosePosition(storedClosePosition);
        }
    }
}
