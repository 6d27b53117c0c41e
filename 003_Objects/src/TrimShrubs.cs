/*
 * Runs a drag task in which a random set of leaves is shown and each shown leaf must be cut with
 * clippers. OnEnable picks how many leaves to show from the infected count, then ResetLeaves
 * restores the clippers, parks the leaves at their start positions and gives each leaf a disabled
 * collider on the panel. Update counts down the clippers' return and charges them before enabling
 * the clipper head. Cut enables the matching collider, and CheckWinCondition completes the task
 * once every shown leaf has one enabled. Gamepad callbacks register the panel with the cursor
 * manager and move held clippers to the cursor.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.LoadingSceneHandlers;
using Managers.GameManagers;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class TrimShrubs : DraggableTaskPanel, IGamepadCursor {
  [SerializeField] public GameObject[] leaves;
  [SerializeField] private GameObject clippers;
  [SerializeField] private Collider2D clippersHead;
  [SerializeField] private AudioClip[] sfx;
  [SerializeField] private Sprite[] clipperSprites;
  [SerializeField] internal bool desert;

  /// <summary>
  /// Set only by PickUpClippers once the clippers are charged; it is cleared on release and on
  /// reset, and gates gamepad movement.
  /// </summary>
  private DraggableItem clippersDrag;
  private Vector2 clippersPos;
  private BoxCollider2D[] leafColliders;
  /// <summary>
  /// Seconds left before the clippers snap back to clippersPos; Cut sets it to one.
  /// </summary>
  private float resetClippers;
  /// <summary>
  /// Charge from 0 to 1. At 1 the clipper head collider is enabled and the clippers can be picked
  /// up.
  /// </summary>
  private float clippersUsable;

  protected override void Awake() {
    base.Awake();

    clippers.SetActive(false);

    if(LocalPlayerRef == null && EntityReference.AllPlayerRef.Length > 0) {
      LocalPlayerRef = EntityReference.AllPlayerRef[0];
    }
  }

  protected override void OnEnable() {
    base.OnEnable();

    NPCManager nm = NPCManager.instance;
    ClockTime ct = NPCManager.instance.mostRecentGameLog.virtualTime;

    // When the game clock fails this month-and-day test, the selection is skipped and the leaves
    // keep their earlier active state; only ResetLeaves runs.
    if(ct.Month != Month.February || ct.Date < 6) {
      int numOfInfected = nm.numberOfInfectedHumansPlusInfectedImpostors;
      // The integer Random.Range excludes its upper bound, so with 1 infected this gives 3 or 4,
      // capped at the number of leaves.
      int numberOfLeaves = (int)Mathf.Min(
          leaves.Length,
          Random.Range(2 + numOfInfected, 4 + numOfInfected)
        );

      List<int> assignedLeaves = new List<int>();
      // Draws distinct indices by retrying on a repeat; the do-while always picks at least one.
      do {
        int newIndex = Random.Range(0, leaves.Length);
        while(assignedLeaves.Exists((x) => (x == newIndex))) {
          newIndex = Random.Range(0, leaves.Length);
        }
        assignedLeaves.Add(newIndex);
        numberOfLeaves--;
      } while(numberOfLeaves > 0);

      for(int i = 0; i < leaves.Length; i++) {
        if(assignedLeaves.Exists((x) => x == i)) {
          leaves[i].SetActive(true);
          leaves[i].transform.Find("Fill Image").gameObject.SetActive(false);
          leaves[i].GetComponent<BoxCollider2D>().enabled = true;
        }
        else {
          leaves[i].SetActive(false);
        }
      }
    }

    ResetLeaves();
  }

  private void OnDisable() {
    GamepadCursorManager.instance.panelsUsingGamepad.Remove(this);
  }

  private void Update() {
    // Both timers advance only while nothing plays on the panel's audio source.
    if(!audioSource.isPlaying) {
      if(resetClippers > 0f) {
        resetClippers -= Time.deltaTime;
        if(resetClippers <= 0f) {
          clippers.transform.localPosition = clippersPos;
        }
      } else if(clippersUsable < 1f) {
        clippersUsable += Time.deltaTime;
        // The fill is the charge squared over 0.25, so it is full at half charge: a charge of 0.5
        // gives 0.25 / 0.25 = 1.
        float prog = (clippersUsable * clippersUsable) / 0.25f;
        clippers.transform.Find("Fill Image").GetComponent<UnityEngine.UI.Image>().fillAmount = prog;
        if(clippersUsable >= 1f) {
          clippers.transform.Find("Fill Image").gameObject.SetActive(false);
          clippersHead.enabled = true;
          // With 5 leaves this adds 0.5 / 4 = 0.125 progress.
          UpdateProgress(0.5f / Mathf.Max(1, leaves.Length - 1));
        }
      }
    }
  }

  public void PickUpClippers(GameObject item) {
    if(item == clippers && clippersUsable >= 1f) {
      clippersDrag = item.GetComponent<DraggableItem>();
    }
  }

  public void ReleaseMouseButton() {
    clippersDrag = null;
    // A release that ends a grab only clears the flag. Any other release snaps every shown leaf
    // back to its start position.
    if(isGrabbing) {
      isGrabbing = false;
      return;
    }

    for(int i = 0; i < leaves.Length; i++) {
      if(leaves[i].activeInHierarchy) {
        leaves[i].transform.localPosition = GetLeafStartPosition(i);
      }
    }
  }

  public void Cut(GameObject leaf) {
    int index = -1;
    for(int i = 0; i < leaves.Length; i++) {
      if(leaves[i] == leaf) {
        index = i;
        // Pushing i past the end stops the search at the first match.
        i = leaves.Length;
      }
    }

    if(index >= 0) {
      leaf.transform.Find("Fill Image").gameObject.SetActive(false);
      leafColliders[index].enabled = true;
      PlaySFX(sfx[1]);
      // Starts the one-second countdown in Update that returns the clippers.
      resetClippers = 1f;

      CheckWinCondition();
    }
  }

  private void ResetLeaves() {
    clippers.SetActive(true);
    Image image = clippers.transform.Find("Fill Image").GetComponent<Image>();
    image.sprite = clipperSprites[desert ? 1 : 0];
    image.fillAmount = 0f;
    image.gameObject.SetActive(true);

    clippersUsable = 0f;

    // The first reset records the clippers' layout position and later resets restore it; a stored
    // position of exactly zero counts as unrecorded.
    if(clippersPos == default) {
      clippersPos = clippers.transform.localPosition;
    } else {
      clippers.transform.localPosition = clippersPos;
    }
    clippersDrag = null;
    resetClippers = 0f;

    taskFinished = false;
    ToggleCompleted();

    Raycast hit = new Raycast();

    clippersHead.enabled = clippers.transform.Find("Fill Image").gameObject.activeInHierarchy ? false : true;

    // The array is reallocated only when it is shorter than the leaves; filled slots are reused
    // across resets.
    if(leafColliders == null || leafColliders.Length < leaves.Length) {
      leafColliders = new BoxCollider2D[leaves.Length];
    }

    for(int i = 0; i < leaves.Length; i++) {
      leaves[i].transform.localPosition = GetLeafStartPosition(i);
      RectTransform leafRT = leaves[i].GetComponent<RectTransform>();

      if(leafColliders[i] == null) {
        // The collider is added to the panel's own object rather than the leaf, sized from the
        // leaf's rect, and stays disabled until that leaf is cut.
        leafColliders[i] = gameObject.AddComponent<BoxCollider2D>();
        leafColliders[i].size = leafRT.sizeDelta;
      }
      leafColliders[i].enabled = false;

      IGotRaycast ira = leaves[i].GetComponent<IGotRaycast>();

      // Builds a hit at the leaf's position and passes it to any IGotRaycast on the leaf.
      hit.point = (Vector2)(leafRT.position);
      hit.screenPosition = Camera.main.WorldToScreenPoint(hit.point);
      hit.distance = Vector2.Distance(hit.screenPosition, Camera.main.transform.position);
      hit.module = leaves[i].GetComponent<BaseRaycaster>();
      hit.isValid = true;
      ira?.OnRaycastEnter(Camera.main, hit);
    }
  }

  private void CheckWinCondition() {
    for(int i = 0; i < leaves.Length; i++) {
      // Only the shown leaves can be cut, so a hidden leaf's disabled collider doesn't block completion.
      if(leaves[i].activeInHierarchy && leafColliders[i].enabled == false) {
        return;
      }
    }

    CompleteTask();
    UpdateProgress(0.5f / Mathf.Max(1, leaves.Length - 1));

    clippers.SetActive(false);
    for(int i = 0; i < leaves.Length; i++) {
      if(leaves[i].activeInHierarchy) {
        // Only the colliders of shown leaves are destroyed.
        Destroy(leafColliders[i]);
      }
    }

    // Only the first shown leaf in array order gets its fill image back.
    GameObject leaf = System.Array.Find(leaves, (x) => x.activeInHierarchy);
    leaf.transform.Find("Fill Image").gameObject.SetActive(true);
  }

  public void OnGamepadConnected() {
    if(isInFocus) {
      GamepadCursorManager.instance.panelsUsingGamepad.Add(this);
      GamepadCursorManager.instance.HideCursorWhenTimerUp();
    }
  }

  public void OnGamepadDisconnected(bool closingPanel) {
    if(!closingPanel) {
      GamepadCursorManager.instance.panelsUsingGamepad.Remove(this);
    }
  }

  public void OnGamepadUpdate() {
    var cursor = GamepadCursorManager.instance.activeGamepadCursors.FirstFromList();

    // A press of the first button acts as a release; otherwise held clippers follow the cursor.
    if(cursor.button1Depressed) {
      ReleaseMouseButton();
    }
    else if(clippersDrag != null) {
      clippers.transform.position = cursor.pointerLocation;
    }
  }
}
