/*
 * Lets the player drag a plunger between a lower and an upper target. Touching the lower target
 * plays a random clip from sfx, and releasing the button over the upper target counts one plunge.
 * The task completes after a number of plunges drawn in OnEnable. The animator's plungerState
 * holds the phase: 0 idle, 1 held, and 2 after a counted plunge. While it is 2 the per-frame
 * sprite swap is skipped. Mouse input goes through Update and the target callbacks; gamepad input
 * goes through OnGamepadUpdate and the Accept button.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class PlungeToilet_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {
   [SerializeField] private GameObject plungerHandle;
   [SerializeField] private Image plungerSprite;
   [SerializeField] private Sprite[] plungerImages;
   [SerializeField] private GameObject upperTarget;
   [SerializeField] private GameObject lowerTarget;
   [SerializeField] private RandomRange plungerRange;
   [SerializeField] private AudioClip[] sfx;
   [SerializeField] private AudioClip unclogsfx;
   private DraggableItem plungerDrag;
   [SerializeField] private Animator animator;
   private GameObject activeTarget;
   private Vector2 plungerPos;
   private int lastPlayedSFX;
   private int nextSFX;
   private int plungesRequired;
   private int plungesAcquired;

   /// <summary>
   /// Inclusive bounds for the required plunge count, stored as bytes, so each is 0 to 255.
   /// </summary>
   [System.Serializable]
   private struct RandomRange {
      public byte minimum;
      public byte max;
   }

   protected override void Awake() {
      base.Awake();

      plungerDrag = GetComponentInChildren<DraggableItem>().Initialize(this);

      // -1 matches no clip index, so the first touch of the lower target can pick any clip.
      lastPlayedSFX = -1;
      nextSFX = -1;
   }

   protected override void OnEnable() {
      base.OnEnable();

      if (HasCompletedTask()) {
         completedPanel.SetActive(true);
         GrayscaleButton button = GetComponentInChildren<GrayscaleButton>();
         button.Interactable(false);
         plungerSprite.sprite = plungerImages[1];

         taskFinished = true;
         return;
      }
      
      completedPanel.SetActive(false);
      // Integer Random.Range excludes its max, hence the +1: minimum 3 and max 5 give 3, 4 or 5.
      plungesRequired = Random.Range(plungerRange.minimum, plungerRange.max + 1);
      plungesAcquired = 0;

      plungerHandle.SetActive(false);
      upperTarget.SetActive(false);
      lowerTarget.SetActive(false);
      plungerSprite.sprite = plungerImages[0];
      animator.SetInteger("plungerState", 0);
   }

   private void OnDisable() {
      plungerHandle.SetActive(false);
      upperTarget.SetActive(false);
      lowerTarget.SetActive(false);
   }

   private void Update() {
      if (animator.GetInteger("plungerState") != 2) {
         // Index 2 or 3 while over the upper target and 0 or 1 otherwise, taking the higher of
         // each pair while the button is held.
         plungerSprite.sprite = plungerImages[activeTarget != null && activeTarget == upperTarget ? Input.GetMouseButton(0) ? 3 : 2 : Input.GetMouseButton(0) ? 1 : 0];
      }
   }

   public void PickUpPlunger(GameObject item) {
      plungerPos = Input.mousePosition;
      plungerHandle.SetActive(true);

      upperTarget.SetActive(true);
      lowerTarget.SetActive(true);
      animator.SetInteger("plungerState", 1);
   }

   public void ReleaseMouseButton() {
      // Only a release over the upper target counts; releasing over the lower target or over
      // neither one just resets.
      if (activeTarget != null) {
         if (activeTarget == upperTarget) {
            plungesAcquired++;
            // Checked before state 2 is set so CompleteTask sees the plunge that just landed.
            CheckWinCondition();

            animator.SetInteger("plungerState", 2);
         }
      }

      // Once the task is finished, the handle, the targets and state 2 are left as they are.
      if (!taskFinished) {
         plungerHandle.SetActive(false);

         upperTarget.SetActive(false);
         lowerTarget.SetActive(false);

         animator.SetInteger("plungerState", 0);
      }
   }

   public void EnterUpperTarget(GameObject target) {
      if (target == upperTarget) {
         plungerPos = plungerHandle.transform.position;

         activeTarget = target;
         plungerSprite.sprite = plungerImages[Input.GetMouseButton(0) ? 3 : 2];
      }
   }

   public void PlayUnclogSFX() {
      AudioSource.PlayClipAtPoint(unclogsfx, Vector3.zero);
   }

   private void CheckWinCondition() {
      if (plungesAcquired >= plungesRequired) {
         CompleteTask();
      }
   }

   public void EnterLowerTarget(GameObject target) {
      if (target == lowerTarget) {
         plungerPos = plungerHandle.transform.position;

         activeTarget = target;
         plungerSprite.sprite = plungerImages[Input.GetMouseButton(0) ? 1 : 0];

         // Draws again until the clip differs from the previous one, so the same clip is not
         // played twice in a row.
         do {
            nextSFX = Random.Range(0, sfx.Length);
         } while (nextSFX == lastPlayedSFX);
         AudioSource.PlayClipAtPoint(sfx[nextSFX], Vector3.zero);
         lastPlayedSFX = nextSFX;
      }
   }

   public void ExitTarget() {
      plungerPos = plungerHandle.transform.position;
      activeTarget = null;
      plungerSprite.sprite = plungerImages[Input.GetMouseButton(0) ? 1 : 0];
   }

   public void OnGamepadConnected() {
      upperTarget.SetActive(true);
      lowerTarget.SetActive(true);
   }

   public void OnGamepadDisconnected(bool closingPanel) {
      plungerHandle.SetActive(false);
      animator.SetInteger("plungerState", 0);

      // When the panel is closing, the targets are left active; otherwise they are hidden along
      // with the handle.
      if (!closingPanel) {
         upperTarget.SetActive(false);
         lowerTarget.SetActive(false);
      }
   }

   public void OnGamepadUpdate() {
      if (animator.GetInteger("plungerState") != 2) {
         plungerSprite.sprite = plungerImages[activeTarget != null && activeTarget == upperTarget ? Input.GetButton("Accept") ? 3 : 2 : Input.GetButton("Accept") ? 1 : 0];
      }
   }
}
