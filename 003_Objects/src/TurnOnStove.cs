/*
 * Runs a drag task in which a match is brought to the stove fire and the stove door is then
 * opened. FixedUpdate starts a grab when the mouse ray lands within the match's radius. Update
 * moves the held match, sets its sound pitch from drag speed and handles release. Recent fire
 * contact, read through lastFireCollison, lights the match, drives the fire animator and starts
 * the task. Five seconds after lighting, the door collider is enabled. TryOpenDoor completes the
 * task when the door is enabled and the sonar cursor is in use, and the gamepad path repeats
 * Update's door-highlight logic.
 */
using System.Collections.Generic;
using Managers.GameManagers;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class TurnOnStove : DraggableTaskPanel, IGamepadCursor, IGamepadCursorUpdate {
  [SerializeField] private Collider2D matchCollider;
  [SerializeField] private Collider2D fireCollider;
  [SerializeField] private Animator fireAnimator;
  [SerializeField] private UnityEngine.UI.Image door;
  [SerializeField] private UnityEngine.UI.Image doorGlow;
  [SerializeField] private UnityEngine.UI.Image doorBar;
  [SerializeField] private UnityEngine.UI.Image matchHead;
  [SerializeField] private AudioClip[] sfx;
  [SerializeField] private Collider2D matchBoxCollider;
  [SerializeField] private AudioSource fireSource;

  /// <summary>
  /// Update clears this on release, after which the move step is skipped.
  /// </summary>
  private DraggableItem match;
  /// <summary>
  /// Layout position of the match, recorded once in Awake; every reset of the match returns it
  /// here.
  /// </summary>
  private Vector3 matchPos;
  private bool burning;
  private bool doorOpen;
  private bool matchLit;
  /// <summary>
  /// Time of the last fire contact. The fire logic in both update loops runs only within 0.01
  /// seconds of it.
  /// </summary>
  private float lastFireCollison;
  private float startBurnTime;
  private bool isHovering;
  private Vector3 oldMatchPos;
  /// <summary>
  /// Smoothed drag speed. Each frame moves it halfway toward the squared step length divided by 5.
  /// </summary>
  private float totalMatchSpeed;

  protected override void Awake() {
    base.Awake();

    closed = false;
    matchPos = matchCollider.transform.localPosition;
  }

  protected override void OnEnable() {
    base.OnEnable();

    // Fire speed grows with the non-impostor task count: 9 tasks give 0.5 + 2 * (9 / 18) = 1.5.
    fireAnimator.speed = 0.5f + 2f * (PlayerTask.ComputeTotalTaskCountForNonImpostors() / 18.0f);

    burning = false;
    doorOpen = false;

    NPCManager nm = NPCManager.instance;
    int numOfInfected = nm.numberOfInfectedHumansPlusInfectedImpostors;
    // With two or more infected and an unlit match, the fire is frozen and the door cannot be
    // clicked.
    if(numOfInfected >= 2 && !matchLit) {
      fireAnimator.speed = 0f;
      door.GetComponent<BoxCollider2D>().enabled = false;
    }

    // Collects the direct graphic children of Main Frame, excluding the frame itself, for
    // childComponentsToRotate.
    List<UnityEngine.UI.Graphic> children = new List<UnityEngine.UI.Graphic>();
    foreach(UnityEngine.UI.Graphic child in canvas.GetComponentsInChildren<UnityEngine.UI.Graphic>()) {
      if(child != mainFrame && child.transform.parent == transform.Find("Main Frame")) {
        children.Add(child);
      }
    }
    // Adds one InvertedMaskImage per glow child, Glow1 through Glow4, if not already present; baseMat is
    // configured each pass but not assigned to the image.
    for(int i = 1; i <= 4; ++i) {
      Material baseMat = ShaderManager.GetMaterial("Shader_Unlit_UI_OutlinedColor");
      baseMat.SetFloat("_OutlineThickness", 0.2f);
      GameObject glowObject = transform.Find("Main Frame/NameBar/Glow" + i).gameObject;
      InvertedMaskImage img = glowObject.GetComponent<InvertedMaskImage>();
      if(img == null) {
        img = glowObject.AddComponent<InvertedMaskImage>();
      }
      children.Add(img);
    }
    transform.Find("Main Frame/CentralRegion/MirrorFrame/Text").GetComponent<Graphic>().color = new Color(0f, 235f / 255f, 1f);

    childComponentsToRotate = children.ToArray();
  }

  private void OnDisable() {
    GamepadCursorManager.instance.panelsUsingGamepad.Remove(this);
  }

  private void FixedUpdate() {
    if(!PlayerTask.ReadOnlyTask) {
      // A grab starts only when the mouse is free, the ray hits, and the match's screen point lies
      // within match.radius of its stored screen position and under 75 in raycaster distance.
      if(!IsMouseInUse()) { // Handle initial grab here

        Raycast hit = new Raycast();
        if(Raycaster.SingleRayFromMouse(ref hit)) {
          Vector2 point = (Vector2)(matchCollider.transform.position);
          Vector2 screenPoint = Camera.main.WorldToScreenPoint(point);
          hit.distance = Vector2.Distance(screenPoint, match.screenPosition);
          if(hit.distance < match.radius && new Raycast().FromRaycaster(canvas.GetComponent<GraphicRaycaster>()).ScreenPointsToDistance(match.screenPosition, screenPoint) < 75f) {
            isGrabbing = true;
            // ReadOnlyTask stays set while grabbing; Update's outer check still lets the grab
            // continue.
            PlayerTask.ReadOnlyTask = true;

            match.isDragging = true;
            hit.screenPosition = screenPoint;
            match.currentHit = hit;
            match.initialHit = hit;
            // oldMatchPos seeds the speed estimate. The match returns to its layout spot and its
            // image is hidden during the drag.
            oldMatchPos = matchCollider.transform.position;
            matchCollider.transform.localPosition = matchPos;
            matchCollider.GetComponent<UnityEngine.UI.Image>().enabled = false;
          }
        }
      }

      // Within 0.01 seconds of fire contact, a near-silent fire source is restarted and the match
      // head is nudged 12 units right; otherwise the head is nudged the same way.
      if(Time.time - lastFireCollison < 0.01f) {
        if(fireSource.volume < 0.05f) {
          matchHead.transform.localPosition += new Vector3(12f, 0f, 0f);
          fireSource.Play();
        }
        else if(Time.time - lastFireCollison < 0.02f) {
          matchHead.transform.localPosition += new Vector3(12f, 0f, 0f);
        }
      }
    }
  }

  private void Update() {
    // Runs when the task is editable or a grab is active, so a grab keeps running even though
    // FixedUpdate set ReadOnlyTask.
    if(!PlayerTask.ReadOnlyTask || isGrabbing) {
      if(isGrabbing) {
        // A release ends the drag. The match snaps back and is dropped unless the ray hits, the
        // cursor is under 75 from where the drag began, and the match is still within its radius
        // of its screen position.
        if(!IsMouseInUse()) { // Release the match
          match.isDragging = false;
          isGrabbing = false;

          Raycast hit = new Raycast();
          if(Raycaster.SingleRayFromMouse(ref hit) && new Raycast().FromRaycaster(canvas.GetComponent<GraphicRaycaster>()).ScreenPointsToDistance(match.originInitialCursorPosition, Input.mousePosition) < 75f && matchPos != null) {
            match.isDragging = false;
            match.initialHit = hit;

            Vector2 point = (Vector2)(matchCollider.transform.position);
            Vector2 screenPoint = Camera.main.WorldToScreenPoint(point);
            float distance = Vector2.Distance(screenPoint, match.screenPosition);

            if(distance > match.radius) {
              PlayerTask.ReadOnlyTask = true;

              matchCollider.transform.localPosition = matchPos;
              matchCollider.GetComponent<UnityEngine.UI.Image>().enabled = true;
              match = null;
            }
          }
          else {
            matchCollider.transform.localPosition = matchPos;
            matchCollider.GetComponent<UnityEngine.UI.Image>().enabled = true;
            match = null;
          }

          // The task is editable again after every release.
          PlayerTask.ReadOnlyTask = false;
        }

        if(match != null) { // Move the match
          Raycast hit = new Raycast();
          if(Raycaster.SingleRayFromMouse(ref hit)) {
            Vector3 worldPoint = hit.point;

            matchCollider.transform.position = worldPoint;

            if(new Raycast().FromRaycaster(canvas.GetComponent<GraphicRaycaster>()).ScreenPointsToDistance(match.originInitialCursorPosition, Input.mousePosition) < 75f && matchPos != null) {
              if(match.isDragging != isHovering) {
                ChangeMatchGrabbedState(!match.isDragging);
                PlayerTask.PlayTaskSound("CreatureDP", "Chain_Rattle1", PlayerTask.snapSfxVolume);
              }
            }
            else {
              match.isDragging = false;
            }
            // Exponential smoothing: a 10-unit step from zero speed gives ((10 / 5)^2 - 0) / 2 =
            // 2.
            totalMatchSpeed += (Mathf.Pow(((matchCollider.transform.position - oldMatchPos).magnitude / 5f), 2) - totalMatchSpeed) / 2f;
            // A lit match's pitch runs from 0.5 to 1.5 with speed, and an unlit one stays at 1.
            // Volume is 0.085 times the pitch, and the sound loops only while grabbing below pitch
            // 1.5.
            float matchPitch = matchLit ? (0.5f + Mathf.Clamp01(totalMatchSpeed)) : 1f;
            match.GetComponent<AudioSource>().pitch = matchPitch;
            oldMatchPos = matchCollider.transform.position;
            match.GetComponent<AudioSource>().volume = 0.085f * matchPitch;
            match.GetComponent<AudioSource>().loop = isGrabbing && matchPitch < 1.5f;
          }
        }
      }
    }

    // Caps the fire volume at 0.3. A silent source restarts only over a FlareNotes card at the
    // fire point. Any other volume fades by 0.05 per second, so a full fade takes 6 seconds, and
    // the source stops at zero.
    if(fireSource.volume > 0.3f) {
      fireSource.volume = 0.3f;
    } else if(fireSource.volume < 0.001f) {
      Collider2D collision = Physics2D.OverlapPoint(fireCollider.transform.position, BoardManager.instance.stoveBoardLayer);
      if(collision != null && collision.name.Contains("FlareNotes Card")) {
        fireSource.volume = 0.3f;
        PlayerTask.PlayTaskSound("CreatureDP", "Flare_Note_Burn_Start");
        PlayerTask.PlayTaskSound("CreatureDP", "Flare_Note_Burn_Loop", 0.3f, true);
      }
    }
    else {
      fireSource.volume = Mathf.Max(0f, fireSource.volume - 0.05f * Time.deltaTime);
      if(fireSource.volume <= 0f) {
        fireSource.Stop();
      }
    }

    // Five seconds after lighting, the door becomes clickable until it is opened.
    if(matchLit && Time.time - startBurnTime > 5f && !doorOpen) {
      door.GetComponent<BoxCollider2D>().enabled = true;
    }

    // During fire contact, a board collider at the fire point keeps the burn going; without one,
    // the burn is reported as finished.
    if(Time.time - lastFireCollison < 0.01f) {
      Collider2D collision = Physics2D.OverlapPoint(fireCollider.transform.position, BoardManager.instance.stoveBoardLayer);
      if(collision != null) {
        // Runs only on the first lighting. It sets burning and matchLit and records startBurnTime
        // for the door timer.
        if(!matchLit && !burning) {
          fireAnimator.speed = 0.5f + 2f * (PlayerTask.ComputeTotalTaskCountForNonImpostors() / 18.0f);
          PlaySFX(sfx[2]);
          PlaySFX(sfx[0], 0.1f);
          burning = true;
          matchLit = true;
          startBurnTime = Time.time;
          PlayerTask.PlayTaskSoundFromServer("CreatureDP", "Match_Strike_Then_Creak_Open", audioSource.volume);
          PlayerTask.PlayTaskSound("CreatureDP", "Match_Strike_Then_Creak_Open", PlayerTask.snapSfxVolume);
          // This PlaySFX call plays sfx[2] again, and the volume of what it returns, doubled, is
          // used for the task sound.
          PlayerTask.PlayTaskSound("CreatureDP", "Match_Strike_Then_Creak_Open", PlaySFX(sfx[2]).volume * 2);
          // The collider's name is split on '_' and its first part is parsed as a document id. The
          // id sets DocumentId and halves the fire speed only if it indexes a child of
          // DocumentManager.
          collision.name.SplitHyphenation('_', out string documentIdStr, out _);
          if(int.TryParse(documentIdStr, out int documentId) && documentId < DocumentManager.instance.transform.childCount && documentId >= 0) {
            fireAnimator.SetInteger("DocumentId", documentId);
            fireAnimator.speed = (0.5f + 2f * (PlayerTask.ComputeTotalTaskCountForNonImpostors() / 18.0f)) * 0.5f;
            PlayerTask.PlayTaskSound("CreatureDP", "Match_Strike_Then_Creak_Open", fireSource.volume);
            PlayerTask.PlayTaskSound("CreatureDP", "Flare_Note_Burn_Start");
            PlayerTask.PlayTaskSound("CreatureDP", "Flare_Note_Burn_Loop", 0.3f, true);
          }
        }

        // Each frame of contact clears both flags, then CanBurn is set from burning below.
        fireAnimator.SetBool("CanBurn", false);
        fireAnimator.SetBool("Burned", false);

        matchHead.transform.localPosition += new Vector3(12f, 0f, 0f);
        StartTask();
      }
      else {
        // Contact has ended: Burned reports whether the fire was burning, and burning is cleared.
        fireAnimator.SetBool("Burned", burning);
        burning = false;
      }

      fireAnimator.SetBool("CanBurn", burning);
    }

    // Acts only for the focused task, and only when the highlight's visibility disagrees with
    // whether the door is enabled and the sonar cursor is in use. The highlight material is
    // created only once per image, through TryAdd.
    if(gamepadTaskHelper.doorHighlightButtonImage.gameObject.activeInHierarchy != (door.GetComponent<BoxCollider2D>().enabled && PlayerTask.IsMouseInUse(GhostEars.sonarCursor)) && IsFocusedTask) {
      GamepadTaskHelper.defaultInstance.transform.position = new Vector3(transform.position.x, transform.position.y, GamepadTaskHelper.defaultInstance.transform.position.z);

      if(!gamepadTaskHelper.door.activeInHierarchy) {
        gamepadTaskHelper.door.SetActive(true);
        gamepadTaskHelper.materialInstances.TryAdd(
            transform.Find("DoorSignifierFrame/ButtonHighlight").GetComponent<UnityEngine.UI.Image>(),
            new Material(ShaderManager.GetMaterial("NPC_LED_Screen_Glow_Always"))
        );
        gamepadTaskHelper.doorHighlightButtonImage = gamepadTaskHelper.door.transform.Find("ButtonHighlight").GetComponent<UnityEngine.UI.Image>();
        gamepadTaskHelper.doorHighlightButtonImage.material = gamepadTaskHelper.materialInstances[gamepadTaskHelper.doorHighlightButtonImage];
      }

      gamepadTaskHelper.doorHighlightButtonImage.gameObject.SetActive(door.GetComponent<BoxCollider2D>().enabled && PlayerTask.IsMouseInUse(GhostEars.sonarCursor));
    }
  }

  private void TryOpenDoor() {
    // Opening needs the enabled door collider and the sonar cursor. It completes the task only
    // once; later calls only consume input.
    if(door.GetComponent<BoxCollider2D>().enabled && PlayerTask.IsMouseInUse(GhostEars.sonarCursor, out _)) {
      if(!doorOpen) {
        doorOpen = true;

        doorGlow.color = new Color(1f, 232f / 255f, 161f / 255f, 0.65f);
        doorBar.color = new Color(1f, 232f / 255f, 161f / 255f, 0.65f);
        PlayerTask.PlayTaskSound("CreatureDP", "Oven_Door_Open_L", 0.5f);
        PlayerTask.PlayTaskSound("CreatureDP", "Oven_Door_Open_R", 0.5f);

        foreach(AudioSource audioSource in BoardManager.instance.ovenBoard.GetComponentsInChildren<AudioSource>()) {
          audioSource.Stop();
        }
        fireSource.Stop();

        // Before completion, all audio under the oven board and the fire are stopped; progress
        // then gains 0.5.
        CompleteTask();
        UpdateProgress(0.5f);
        ToggleCompleted();
      }

      PlayerTask.ConsumeMouseInput(3);
    }
    else {
      // Without those conditions, an open door closes with a rejection sound and a closed door
      // hides its image.
      if(doorOpen) {
        doorOpen = false;

        doorGlow.color = new Color(1f, 1f, 1f, 0f);
        doorBar.color = new Color(1f, 1f, 1f, 0f);
        door.GetComponent<UnityEngine.UI.Image>().enabled = true;
        PlayerTask.PlayTaskSound("CreatureDP", "Oven_Door_Rejected");
      }
      else {
        door.GetComponent<UnityEngine.UI.Image>().enabled = false;
      }

      doorGlow.transform.localScale = new Vector3(0.86f, 0.86f, 1f);
    }
  }

  public void ChangeMatchGrabbedState(bool grabbed) {
    isHovering = grabbed;
    // The sprite name is built from state: hovering and lit gives MainGameHoverLit, idle and unlit
    // gives MainGameIdle.
    matchHead.sprite = ResourcesLoader.instance.FetchSprite("MainGame" + (isHovering ? "Hover" : "Idle") + (matchLit ? "Lit" : ""));
  }

  public void OnGamepadConnected() {
  }

  public void OnGamepadDisconnected(bool closingPanel) {
    if(!closingPanel) {
      GamepadCursorManager.instance.panelsUsingGamepad.Remove(this);
    }
  }

  public void OnGamepadUpdate() {
    var cursor = GamepadCursorManager.instance.activeGamepadCursors.FirstFromList();
    if(isInFocus) {
      // True only when the collider under the gamepad helper's position is the door's own.
      bool cursorOnDoor = Physics2D.OverlapPoint(GamepadTaskHelper.defaultInstance.transform.position, cursor.layers) == door.GetComponent<BoxCollider2D>();

      if(cursorOnDoor != doorOpen) {
        // Simulates a press or release only when no door delay is pending and the wanted state
        // differs from doorOpen.
        if(gamepadTaskHelper.delayTilDoorOpen <= 0f && gamepadTaskHelper.delayTilDoorClose <= 0f) {
          bool cursorOnAndDoorEnabled = cursorOnDoor && door.GetComponent<BoxCollider2D>().enabled;
          if(cursorOnAndDoorEnabled != doorOpen) {
            cursor.buttonDepressedDown = cursorOnAndDoorEnabled;
            cursor.button1Depressed = cursorOnAndDoorEnabled;
          }
        }
      }

      if(gamepadTaskHelper.doorHighlightButtonImage.gameObject.activeInHierarchy != (door.GetComponent<BoxCollider2D>().enabled && PlayerTask.IsMouseInUse(GhostEars.sonarCursor)) && IsFocusedTask) {
        GamepadTaskHelper.defaultInstance.transform.position = new Vector3(transform.position.x, transform.position.y, GamepadTaskHelper.defaultInstance.transform.position.z);

        if(!gamepadTaskHelper.door.activeInHierarchy) {
          gamepadTaskHelper.door.SetActive(true);
          gamepadTaskHelper.materialInstances.TryAdd(
              transform.Find("DoorSignifierFrame/ButtonHighlight").GetComponent<UnityEngine.UI.Image>(),
              new Material(ShaderManager.GetMaterial("NPC_LED_Screen_Glow_Always"))
          );
        }
        // Unlike Update, the highlight image and its material are reassigned every time this block
        // runs, not only on first activation.
        gamepadTaskHelper.doorHighlightButtonImage = gamepadTaskHelper.door.transform.Find("ButtonHighlight").GetComponent<UnityEngine.UI.Image>();
        gamepadTaskHelper.doorHighlightButtonImage.material = gamepadTaskHelper.materialInstances[gamepadTaskHelper.doorHighlightButtonImage];
        gamepadTaskHelper.doorHighlightButtonImage.gameObject.SetActive(door.GetComponent<BoxCollider2D>().enabled && PlayerTask.IsMouseInUse(GhostEars.sonarCursor));
      }
    }
  }
}
