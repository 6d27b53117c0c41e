/*
 * Runs an evidence-collecting task in which each evidence image hands off to TaskManager's
 * SpriteGame. HandleTask reads the mini-game's result, and each successful run raises
 * collectedCount. When collectedCount reaches the number of evidence images, the task is marked
 * done, completion is sent either through the gamepad helper or directly, and the task button
 * blinks. OnEnable waits one frame, then builds one draggable per image and records each image's
 * anchored position so that OnDisable can reset the image at gamepadIndex. Dragging over a
 * SpriteGame object on the "Props" layer cancels the running mini-game.
 */
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GatherEvidence: DraggableTaskPanel {

    [SerializeField] private GameObject poofPrefab;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] private Image[] allEvidence;
    [SerializeField] private Collider2D nonCollectedCollider;
    [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
    private DraggableItem item;
    private int collectedCount;
    private Vector2[] evidencePositions;

    protected override void Awake() {
        base.Awake();
        // An assigned helper is dropped unless its spriteGame flag is set. After that, every later
        // check treats it as absent.
        if(gamepadTaskHelper && !gamepadTaskHelper.spriteGame) {
            gamepadTaskHelper = null;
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
            draggables = new DraggableItem[allEvidence.Length];
            // The positions are stored at the same index as their draggable, so index i always
            // refers to allEvidence[i].
            evidencePositions = new Vector2[allEvidence.Length];
            for (int i = 0; i < allEvidence.Length; i++) {
                evidencePositions[i] = allEvidence[i].GetComponent<RectTransform>().anchoredPosition;
                draggables[i] = new DraggableItem(allEvidence[i].GetComponent<RectTransform>(), this, handleOutside: false, gamepadEnabled: true);
            }
            gamepadIndex = 0;
        }
        StartCoroutine(WaitBeforeEnabling());
    }

    private void OnDisable() {
        if (draggables != null && gamepadIndex != -1 && !done) {
            for (int i = 0; i < draggables.Length; i++) {
                // Only the entry equal to draggables[gamepadIndex] is reset. For example, with
                // gamepadIndex 0, only evidence 0 returns to evidencePositions[0].
                if (draggables[gamepadIndex] == draggables[i]) {
                    draggables[i].item.anchoredPosition = evidencePositions[i];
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
                    if (hit.transform.gameObject.GetComponent("SpriteGame")) {
                        ReleaseEvidence();
                    }
                }
            } while (false);

        }
    }

    public void CollectEvidence(Image evidence) {
        if (gamepadTaskHelper && gamepadTaskHelper.gamepadEnabled) {
            // In gamepad mode the collected image is removed from the helper's sub-items before
            // the helper refreshes on the current draggable.
            gamepadTaskHelper.RemoveSubItem(evidence.GetComponent<RectTransform>());
            UpdateGamepadTaskHelper(draggables[gamepadIndex]);
        }

        // Poof!
        GameObject poof = Instantiate(poofPrefab, evidence.transform.position, Quaternion.identity, TaskManager.Instance.GetTransform);
        // The poof effect copies the evidence's size so it covers the image it replaces.
        poof.GetComponent<RectTransform>().sizeDelta = evidence.GetComponent<RectTransform>().sizeDelta;

        // Disable script
        GetComponent<Collider2D>().enabled = false;
        // The panel's own collider and every item's GatherEvidenceItem script are switched off, so
        // no other evidence can start while the mini-game is open.
        foreach (Image ii in allEvidence) {
            ii.GetComponent<GatherEvidenceItem>().enabled = false;
        }

        // Activate minigame
        evidence.gameObject.SetActive(false);
        TaskManager.Instance.SpriteGame.gameObject.SetActive(true);

        MessageTracker.Instance.SendMessage("13009");

        TaskManager.Instance.SpriteGame.InitializeGame(item, this, evidence);
        // done is cleared after initialisation. HandleTask later reads this flag to decide whether
        // a run counts.
        TaskManager.Instance.SpriteGame.done = false;
    }

    public void ReleaseEvidence() {
        TaskManager.Instance.SpriteGame.CancelGame();
    }

    private void CheckWinCondition() {
        // Uses >= so any count at or above the total completes the task. With three images, the
        // third success brings collectedCount to 3 and sets done.
        if (collectedCount >= allEvidence.Length) {
            done = true;
            if (gamepadTaskHelper && gamepadTaskHelper.gamepadEnabled) {
                DisableGamepadTask(sendMessageOnComplete: true, playCompleteSfx: false);
            } else {
                SendMessageTaskComplete();
            }
            // The blink coroutine runs on this panel and starts after a two-second delay.
            StartCoroutine(TaskManager.Instance.BlinkButton(delay: 2f));
        }
    }

    // Checks if the SpriteGame terminated properly and updates the sprite
    public void HandleTask(Image evidence) {
        if (TaskManager.Instance.SpriteGame.done) {
            // The sprite has just been set to rightSprite, so the branch below counts the evidence
            // unless rightSprite and wrongSprite are the same asset.
            evidence.sprite = TaskManager.Instance.SpriteGame.rightSprite;
            if (evidence.sprite == TaskManager.Instance.SpriteGame.wrongSprite) {
            } else {
                collectedCount++;
                sfx.Play();
                CheckWinCondition();
            }
        }
    }
}
