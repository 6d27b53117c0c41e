/*
 * Runs a connect-the-dots task. The player grabs a dot, the other dots follow the pointer, and on
 * release a line is drawn from the selected dot to the dot marked gray. Awake caches the cover
 * frames, dot images and rotating graphics, and OnEnable resets the task and replaces the gamepad
 * helper's eligibility test. FixedUpdate starts a grab over a dot and moves the other dots, and a
 * release calls EnableLine, which sizes and rotates the line and calls ClickDot. ClickDot and
 * HandleTask mark dots and rebuild button navigation through SetNavigation. CheckWin completes the
 * task once enough consecutive lines are opaque.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class UnlockSabotage : TaskPanel {
  [SerializeField] private GameObject[] dots;
  [SerializeField] private GameObject[] dotCircles;
  [SerializeField] private GameObject[] lines;
  [SerializeField] private Image[] coverImgs;
  [SerializeField] private Color[] dotColors;
  [SerializeField] private SfxGroup sfx;
  [SerializeField] private RectTransform mainFrame;
  [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
  [SerializeField] private Button[] dotButtons;

  private Canvas canvas;
  private GameObject selectedDot;
  /// <summary>
  /// Written each frame into every dot-circle animator's Direction parameter; ClickDot sets it from
  /// the clicked dot's name.
  /// </summary>
  private int direction;
  /// <summary>
  /// False until the first grabbed frame has run. ClickDot clears it, and HandleTask links a dot
  /// only when it is true.
  /// </summary>
  private bool initial;
  private float completed;
  private Color clear;
  /// <summary>
  /// Seconds since a reset was requested, or negative when none is pending; Update resets the task
  /// once it reaches 1.5.
  /// </summary>
  private float resetRequested;
  /// <summary>
  /// Latched by Update on mouse-up and cleared at the end of each FixedUpdate, so a release seen
  /// between physics steps still reaches FixedUpdate.
  /// </summary>
  private bool mouseReleased;
  private Image[] dotImgs;

  protected override void Awake() {
    base.Awake();

    canvas = GetComponentInParent<Canvas>();
    clear = new Color(0f, 0f, 0f, 0f);

    Image[] imgs = GetComponentsInChildren<Image>(true);

    // Fills cover slot i with the child image named Frame(i + 1); slots with no match keep their
    // inspector value.
    for(int i = 0; i < coverImgs.Length; i++) {
      foreach(Image img in imgs) {
        if(img.name == "Frame" + (i + 1)) {
          coverImgs[i] = img;
          break;
        }
      }
    }

    dotImgs = new Image[dots.Length];
    for(int i = 0; i < dots.Length; i++) {
      dotImgs[i] = dots[i].GetComponent<Image>();
    }

    // The rotated graphics are the children and grandchildren of mainFrame, excluding the frame
    // itself.
    childComponentsToRotate = GetComponentsInChildren<Graphic>(true).Where(
      (x) => x != mainFrame && (x.transform.parent == mainFrame || x.transform.parent.parent == mainFrame)
    ).ToArray();
    dots[0].transform.parent.GetComponentInParent<InteractableButton>().DisableAllHighlights();
  }

  protected override void OnEnable() {
    base.OnEnable();

    ResetTask();

    // Removes stick-and-button movement from this panel's gamepad alternative.
    gamepadTaskHelper.gamepadTaskAlternatives.Keys.Where((x) => x.TaskPanel == this).FirstFromCollection().UnregisterMovementType(ControllerMovementType.StickAndButton);

    // The controller is eligible only for the focused task, with the cursor unlocked and the door
    // highlight active as the first child of DoorSignifierFrame.
    gamepadTaskHelper.isEligibleController = () =>
        IsFocusedTask
        && Cursor.lockState != CursorLockMode.Locked
        && gamepadTaskHelper.doorHighlightButtonImage.gameObject.activeInHierarchy
        && gamepadTaskHelper.doorHighlightButtonImage.transform.parent == transform.Find("DoorSignifierFrame")
        && gamepadTaskHelper.doorHighlightButtonImage.transform.parent.GetChild(0) == gamepadTaskHelper.doorHighlightButtonImage.transform;
  }

  private void ResetTask() {
    foreach(GameObject dot in dots) {
      dot.SetActive(false);
      dot.transform.parent.Find("InnerLine").gameObject.SetActive(false);
      dot.transform.parent.Find("OuterLine").gameObject.SetActive(false);
      // Every dot is hidden and parked at one fixed world position before the first two and the
      // last two are placed.
      dot.transform.SetPositionAndRotation(new Vector3(1040f, 625f, 0f), Quaternion.Euler(0f, 0f, 0f));
    }

    // With i at 0 or 1, Pow(x, 1) is just x. The second pass overwrites the first, leaving dot 0
    // at (54, 0) and dot 1 at (0, 54).
    for(int i = 0; i < 2; i++) {
      dots[i].SetActive(true);
      int opposite = (i == 0 ? 1 : 0);

      dots[i].transform.localPosition = new Vector3(-54f * (int)Mathf.Pow(opposite, 1), 54f * (int)Mathf.Pow(i, 1));
      dots[opposite].transform.localPosition = new Vector3(-54f * (int)Mathf.Pow(i, 1), 54f * (int)Mathf.Pow(opposite, 1));
      dots[opposite].transform.localPosition = Vector3.Scale(dots[opposite].transform.localPosition, new Vector3(-1f, 1f));
    }

    (transform.Find("DotMask").transform.Find("Mask").transform as RectTransform).localScale = new Vector3(1f, 1f);
    controllerNavigableUI = null;

    foreach(Image img in coverImgs) {
      img.sprite = null;
    }

    // The world position is overwritten by the local one. i = 0 puts the last dot at (0, -54), and
    // i = 1 puts the one before it at (54, 0).
    for(int i = 0; i <= 1; i++) {
      dots[(dots.Length - 1) - i].SetActive(true);
      dots[(dots.Length - 1) - i].transform.SetPositionAndRotation(new Vector3(-54f * (int)Mathf.Pow(i, 1), 54f * (int)Mathf.Pow((i == 0 ? 1 : 0), 1)), Quaternion.Euler(0f, 0f, 0f));
      dots[(dots.Length - 1) - i].transform.localPosition = new Vector3(54f * (int)Mathf.Pow(i, 1), -54f * (int)Mathf.Pow((i == 0 ? 1 : 0), 1));
    }

    initial = false;
    selectedDot = null;
    isGrabbing = false;
    taskFinished = false;
    UpdateProgress(0f);
    GamepadCursorManager.instance.HideCursorWhenTimerUp();
    // Dot colors are refreshed at the end of the frame by a local coroutine.
    IEnumerator DelayedUpdate() {
      yield return Utilities.CoroutineHandler.WaitForEndOfFrame;
      UpdateDots();
    }
    StartCoroutine(DelayedUpdate());
    leavePanelOnDone = true;

    // The gamepad cursor starts on the first cover frame.
    Image frameImg = transform.Find("DotMask/Mask/Frame1").GetComponent<Image>();
    controllerNavigableUI = frameImg;
    MoveGamepadCursorToGraphic(GetGamepadCursorTarget(frameImg));
    dots[0].transform.parent.GetComponentInParent<InteractableButton>().DisableAllHighlights();
  }

  private void Update() {
    // The panel's rotation is zeroed every frame.
    transform.eulerAngles = Vector3.zero;

    if(Input.GetMouseButtonUp(0)) {
      mouseReleased = true;
    }

    // Counts up while a reset is pending; at 1.5 seconds the task resets and the counter is set to
    // -1.
    if(resetRequested >= 0) {
      resetRequested += Time.deltaTime;

      if(resetRequested >= 1.5f) {
        ResetTask();
        resetRequested = -1;
      }
    }

    foreach(GameObject dotCircle in dotCircles) {
      dotCircle.GetComponent<Animator>().SetInteger("Direction", direction);
    }
  }

  private void FixedUpdate() {
    // When the hit lies over a dot, that dot becomes selected and every other dot moves to the hit
    // point, mapped into its parent's space.
    if(!IsMouseInUse()) {
      Raycast hit = new Raycast();
      if(Raycaster.SingleRayFromMouse(ref hit)) {
        for(int i = 0; i < dots.Length; ++i) {
          RectTransform dotRect = dots[i].GetComponent<RectTransform>();
          RectTransformUtility.ScreenPointToWorldPointInRectangle(dotRect, hit.screenPosition, Camera.main, out Vector3 nearestPoint);
          bool rectContains = RectTransformUtility.RectangleContainsScreenPoint(dotRect, hit.screenPosition, Camera.main);

          if(rectContains) {
            isGrabbing = true;

            selectedDot = dots[i];

            foreach(GameObject dot in dots) {
              // Dots are told apart by the last character of their names; subtracting 48 turns an
              // ASCII digit into its value, the same number parsing gives.
              int defaultIndex = int.Parse(selectedDot.name[selectedDot.name.Length - 1].ToString());
              int index = dot.name[dot.name.Length - 1] - 48;

              if(index != defaultIndex) {
                Vector3 localPoint = dot.transform.parent.InverseTransformPoint(nearestPoint);
                dot.GetComponent<Image>().transform.localPosition = new Vector3(localPoint.x, localPoint.y, 0f);
              }
            }
          }
        }
      }
    } else if(isGrabbing && mouseReleased) {
      isGrabbing = false;
      EnableLine();
      resetRequested = 0;
    }

    if(isGrabbing) {
      foreach(GameObject dot in dots) {
        int defaultIndex = int.Parse(selectedDot.name[selectedDot.name.Length - 1].ToString());
        int index = dot.name[dot.name.Length - 1] - 48;

        if(index != defaultIndex) {
          // In mouse mode each other dot is clamped inside the mask, inset by one dot size. For a
          // 200-wide mask at scale 1 centred at 0 and 20-wide dots, x stays within about -80 to
          // 80.
          Vector2 size = dots[0].GetComponent<RectTransform>().sizeDelta;
          Vector2 dotPos = dot.transform.localPosition;
          if(controllerNavigableUI == null) {
            RectTransform mask = transform.Find("DotMask").transform.Find("Mask").transform as RectTransform;
            Vector2 parentSize = mask.sizeDelta;
            Vector2 parentPos = dot.transform.parent.InverseTransformPoint(mask.position);
            parentSize.Scale(mask.localScale);
            parentSize /= 1.999999f;
            dotPos.x = Mathf.Clamp(dotPos.x, parentPos.x - parentSize.x + size.x, parentPos.x + parentSize.x - size.x);
            dotPos.y = Mathf.Clamp(dotPos.y, parentPos.y - parentSize.y + size.y, parentPos.y + parentSize.y - size.y);
          } else if(!initial) {
            dotPos += (Vector2)GetGamepadCursorTarget(controllerNavigableUI).position;
          }
          dot.transform.localPosition = dotPos;
        }
      }

      initial = true;
    }

    mouseReleased = false;
  }

  private void EnableLine() {
    foreach(GameObject dot in dots) {
      Image img = dot.GetComponent<Image>();

      // The gray dot is the end point. The selected dot is the start, and it takes its color from
      // dotColors by the digit in its name.
      if(img.color == Color.gray) {
        Image startImg = selectedDot.GetComponent<Image>();

        int endHotSpot = int.Parse(dot.name[dot.name.Length - 1].ToString());
        int startHotSpot = int.Parse(startImg.name[startImg.name.Length - 1].ToString());
        startImg.color = dotColors[startHotSpot - 1];

        Vector3 distance = img.transform.localPosition - startImg.transform.localPosition;

        foreach(GameObject line in lines) {
          // A line matches the two digits in either order, but only the start-to-end name is
          // filled; the reverse name gets a fill of 0.
          if(line.name == "Line" + startHotSpot + " " + endHotSpot || line.name == "Line" + endHotSpot + " " + startHotSpot) {
            Vector3 dir = Vector3.zero;
            int startNum = startImg.name[startImg.name.Length - 1] - 48;
            int endNum = dot.name[dot.name.Length - 1] - 48;

            // dir points down when the line ends at dot 1 or starts at dot 4, left when it ends at
            // 2 or starts at 3, and otherwise stays zero.
            if(endNum == 1 || startNum == 4) {
              dir = new Vector3(0f, -1f);
            } else if(endNum == 2 || startNum == 3) {
              dir = new Vector3(-1f, 0f);
            }

            foreach(Image segment in line.GetComponentsInChildren<Image>(true)) {
              if(segment.name != "Image") {
                segment.fillOrigin = segment.name == "OuterGlow" ? 1 : 0;
              }

              RectTransform rect = segment.GetComponent<RectTransform>();

              // Each axis adds its absolute distance, plus or minus the segment size on the axis
              // dir uses. With dir zero this is |dx| + |dy|, so dx 30 and dy -40 give 70.
              float distanceSetting = (Mathf.Abs(distance.x) + ((rect.sizeDelta.x * Mathf.Abs(dir.x)) * (Mathf.Sign(distance.x) != Mathf.Sign(dir.x) ? 1 : -1))) + (Mathf.Abs(distance.y) + ((rect.sizeDelta.y * Mathf.Abs(dir.y)) * (Mathf.Sign(distance.y) != Mathf.Sign(dir.y) ? 1 : -1)));

              segment.fillAmount = (line.name == "Line" + startHotSpot + " " + endHotSpot ? 1f : 0f);

              // When neither end is one of the dir cases the width is the distance as is;
              // otherwise it is divided by the parent's x scale and the angle is taken 90 degrees
              // less.
              if((startNum != 3 && startNum != 4) && (endNum != 1 && endNum != 2)) {
                segment.GetComponent<RectTransform>().sizeDelta = new Vector2(distanceSetting, segment.GetComponent<RectTransform>().sizeDelta.y);
              } else {
                segment.GetComponent<RectTransform>().sizeDelta = new Vector2(distanceSetting / segment.transform.parent.localScale.x, segment.GetComponent<RectTransform>().sizeDelta.y);
              }

              line.transform.localPosition = startImg.transform.localPosition;
              // Vector2.Angle is unsigned, so the angle from straight up lies between 0 and 180 on
              // either side.
              line.transform.eulerAngles = new Vector3(0f, 0f, (startNum != 3 && startNum != 4) && (endNum != 1 && endNum != 2) ? Vector2.Angle(new Vector2(0f, 1000f), new Vector2(distance.x, distance.y)) : (Vector2.Angle(new Vector2(0f, 1000f), new Vector2(distance.x, distance.y)) - 90f));

              line.SetActive(true);
            }
          }
        }

        // Each gray dot found is then clicked.
        ClickDot(img.gameObject);
      }
    }
  }

  private void UpdateDots() {
    foreach(GameObject dot in dots) {
      // Active dots turn white, and inactive ones take their color from dotColors by the digit at
      // index 3 of their names.
      if(dot.activeInHierarchy) {
        dot.GetComponent<Image>().color = Color.white;
      } else {
        Image dotImg = dot.GetComponent<Image>();
        dotImg.color = Color.white;

        Color color = dotColors[int.Parse(dot.name[3].ToString()) - 1];

        dotImg.color = color;
      }
    }
  }

  public void ClickDot(GameObject dot) {
    // Clicks are ignored while the sonar cursor is in use.
    if(!IsMouseInUse(GhostEars.sonarCursor)) {
      Image dotImg = dot.GetComponent<Image>();

      // A dot is handled only if it is not gray, a dot is already selected and the clicked dot has
      // a Button. direction is read from the name's fourth character through
      // CommonFunctions.ascii, minus 48.
      if(dotImg.color != Color.gray && selectedDot != null && dot.GetComponent<Button>() != null) {
        direction = CommonFunctions.ascii[dot.name[3]] - 48;

        HandleTask(dot);

        initial = false;
        controllerNavigableUI = null;
      }

      if(dot.GetComponent<Button>() != null) {
        sfx.PlaySFX(this);
      }

      // The win check and the deferred color refresh run on every click that passes the sonar
      // check.
      CheckWin();

      IEnumerator DelayedUpdate() {
        yield return Utilities.CoroutineHandler.WaitForEndOfFrame;
        UpdateDots();
      }
      StartCoroutine(DelayedUpdate());
    }
  }

  public void HandleTask(GameObject dot) {
    SetNavigation(true, dot);

    // A dot is linked only after a grab frame has run. It turns gray, the first non-circle
    // animators of both dots are enabled, and the clicked dot becomes the selection.
    if(initial) {
      if(!IsMouseInUse(GhostEars.distortedCursor)) {
        PlayerTask.PlayTaskSound("UnusedTaskSounds", "LogicLink_Lets_Go", 0.5f);
        PlayerTask.PlayTaskSound("CreatureDP", "Toggle_Click");
        PlayerTask.PlayTaskSound("CreatureDP", "Toggle_On");
      }
      else {
        PlayerTask.PlayTaskSound("CreatureDP", "Flare_Wire_Connect");
      }

      dot.GetComponent<Image>().color = Color.gray;

      selectedDot.GetComponentsInChildren<Animator>().Where(x => x.name != "CircleAnimator").FirstFromCollection().enabled = true;
      dot.GetComponentsInChildren<Animator>().Where(x => x.name != "CircleAnimator").FirstFromCollection().gameObject.SetActive(true);
      dot.GetComponentsInChildren<Animator>().Where(x => x.name != "CircleAnimator").FirstFromCollection().enabled = true;
      selectedDot = dot;
    }
  }

  private void SetNavigation(bool enable, GameObject dot) {
    for(int i = 0; i < coverImgs.Length; i++) {
      coverImgs[i].sprite = null;
    }

    int coverNum = 0;
    // i runs from 2 to dotButtons.Length + 1, so each button is visited once. Inside, b tries 2
    // and 3; a name match sets b to 4 before the search, so the search looks for a button named
    // with 4, and the loop ends.
    for(int i = 2; i <= dotButtons.Length + 1; i++) {
      Button button = dotButtons[i - 2];
      button.enabled = true;

      if(enable) {
        for(int b = 2; b < 4; b++) {
          if(button.gameObject.name.Contains(b.ToString())) {
            b = 4;
            dotButtons.Where((x) => x != button && !(x.gameObject == dot && !dot.activeInHierarchy) && dots[System.Array.IndexOf(dotButtons, x)].activeInHierarchy && x.gameObject.name.Contains(b.ToString())).FirstFromCollection().Try((x) => {
              Navigation nav = x.navigation;
              nav.selectOnRight = button;
              x.navigation = nav;
            });
          } else {
            // When the name does not contain b, the dot button named with b + 1 gets this button
            // as its up neighbour.
            int tempNum = b + 1;

            if(tempNum <= dots.Length) {
              dotButtons.Where((x) => x != button && !(x.gameObject == dot && !dot.activeInHierarchy) && dots[System.Array.IndexOf(dotButtons, x)].activeInHierarchy && x.gameObject.name.Contains(tempNum.ToString())).FirstFromCollection().Try((x) => {
                Navigation nav = x.navigation;
                nav.selectOnUp = button;
                x.navigation = nav;
              });
            }
          }

          if(button.gameObject.name.Contains(i.ToString()) && !(button.gameObject == dot && !dot.activeInHierarchy)) {
            Navigation nav = button.navigation;
            nav.selectOnDown = selectedDot.GetComponent<Button>();
            button.navigation = nav;
          }
        }

        // Takes the first cover with no sprite. An opaque dot color with fewer than four opaque
        // inner-line images gives an up link and a numbered hovered sprite; otherwise the cover is
        // cleared and the cursor moves to the first transparent cover.
        coverImgs.Where((x) => x.sprite == null).FirstOrDefault().Try((cover) => {
          if(int.TryParse(button.gameObject.name[3].ToString(), out int buttonVal) && buttonVal - 1 < dotColors.Length && dotColors[buttonVal - 1].a > 0.95f) {
            cover.color = Color.white;
            if(dots[buttonVal - 1].transform.parent.Find("InnerLine").GetComponentsInChildren<Image>(true).Where(i => i.color.a > 0.95f).Count() < 4) {
              Navigation nav = button.navigation;
              nav.selectOnUp = dotButtons.Where((x) => int.TryParse(x.gameObject.name[3].ToString(), out int xVal) && xVal - 1 < dotColors.Length && int.Parse(x.gameObject.name[3].ToString()) == buttonVal).FirstFromCollection();
              button.navigation = nav;
              cover.sprite = ResourcesLoader.instance.FetchSprite("CreatureDP_FigureTask_OuterDotsHovered_" + ((coverNum++) + 1));
            }
          }
          else {
            cover.color = clear;
            controllerNavigableUI = coverImgs.Where((x) => x.color.a < 0.95f).FirstOrDefault();
            controllerNavigableUI.Try((x) => {
              x.transform.parent.GetComponentInParent<InteractableButton>(true)?.EnableAllHighlights();
              MoveGamepadCursorToGraphic(GetGamepadCursorTarget(x));
            });
            if(controllerNavigableUI != null) {
              dot.transform.parent.GetComponentInParent<InteractableButton>(true)?.DisableAllHighlights();
            }
          }

          dot.transform.parent.GetComponentInParent<InteractableButton>(true)?.DisableAllHighlights();
          return cover;
        });
      }
      else {
        button.enabled = false;
      }
    }

    // The distance from the dot to the outer arms, shifted 8.75 left, is truncated. A result of 54
    // adds 1 to unlockPosGained, 78 adds 54, and any other value adds nothing.
    int tempPosGained = (int)Vector2.Distance(dot.transform.localPosition, dot.transform.parent.Find("OuterLine/OuterArms/OuterArms").transform.localPosition + new Vector3(-8.75f, 0f));

    if(tempPosGained == 54) {
      ++CommonReferences.unlockPosGained;
    } else if(tempPosGained == 78) {
      CommonReferences.unlockPosGained += 54;
    }
  }

  /// <summary>
  /// Counts consecutive opaque lines in array order, starting over at a transparent one. A run as
  /// long as the number of dots completes the task, fills progress and schedules a reset; four dots
  /// need four in a row.
  /// </summary>
  private void CheckWin() {
    int colorCount = 0;

    foreach(GameObject line in lines) {
      Image lineImage = line.GetComponent<Image>();

      if(lineImage.color.a > 0.95f) {
        if(++colorCount >= dotImgs.Length) {
          CompleteTask();
          UpdateProgress(1f);
          resetRequested = 0;
          return;
        }
      } else {
        colorCount = 0;
      }
    }
  }
}
