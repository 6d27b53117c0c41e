/*
 * Runs a tea-pouring task. The pot follows the pointer, and moving it below and to the right of
 * potTrigger snaps it into a tilted pour pose, shows the stream and queues FinishPouring two
 * seconds later. Each frame the pot's screen position is tested against teaTriggers. Touching
 * trigger 0 starts a pour into that trigger's cup through SetPouring, and touching a later trigger
 * ends the pour and marks the cup finished. The task completes when every trigger's cup is in
 * finishedTeas. Pour-state changes less than 0.3s apart are not accepted, and FinishPouring puts
 * the pot back in its resting pose.
 */
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class PourTea : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {
   [SerializeField] private GameObject pot;
   [SerializeField] private GameObject stream;
   [SerializeField] private Image potImage;
   [SerializeField] private Transform potTrigger;
   [SerializeField] private RectTransform[] teaTriggers;
   [SerializeField] private SfxGroup sfx;

   private DraggableItem potItem;
   /// <summary>
   /// The pot's local position from Awake, used as the drop-back spot when the pointer leaves the
   /// canvas.
   /// </summary>
   private Vector3 potStart;

   private bool isPouring;

   /// <summary>
   /// The cup being poured, or null; SetPouring sets and clears it.
   /// </summary>
   private GameObject targetedTea;
   /// <summary>
   /// Time.time of the last accepted pour-state change, used for the 0.3s checks.
   /// </summary>
   private float lastPourStateChange;
   /// <summary>
   /// Cups whose pour has ended; rebuilt empty on each enable, so completion needs every cup poured
   /// within one session.
   /// </summary>
   private List<GameObject> finishedTeas;

   protected override void Awake() {
      base.Awake();

      potItem = GetComponentInChildren<DraggableItem>().Initialize(this);
      potStart = pot.transform.localPosition;
   }

   protected override void OnEnable() {
      base.OnEnable();
      finishedTeas = new List<GameObject>();

      if (HasCompletedTask()) {
         completedPanel.SetActive(true);
         var button = GetComponentInChildren<GrayscaleButton>();
         button.Interactable(false);

         // Pot is set mid-pour
         pot.transform.localPosition = new Vector3(452.03f, 256f, 0.0f);
         pot.transform.localEulerAngles = Vector3.forward * -39f;
         stream.SetActive(true);
         sfx.Pause();

         taskFinished = true;
      }
      else {
         // Close pot
         pot.transform.localPosition = new Vector3(452.03f, 500.08f, 0.0f);
         pot.transform.localEulerAngles = Vector3.zero;
      }
   }

   private void OnDisable() {
      foreach (var tea in finishedTeas) {
         var leaves = tea.GetComponentsInChildren<Transform>(true);
         // GetComponentsInChildren returns the cup's own Transform first; the slice skips it so
         // only the child leaves are hidden.
         foreach (var leaf in leaves[1..]) {
            leaf.gameObject.SetActive(false);
         }

         // Alpha 0.14 is the faint cup colour that SetPouring also uses when a pour ends.
         tea.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.14f);
      }
   }

   private void Update() {
      // Move pot
      if (Input.GetMouseButton(0)) {
         Vector3 pos = Input.mousePosition;
         // The z value is set only on the copy tested against the canvas; the pot itself takes the
         // raw mouse position.
         pos.z = 10;
         pot.transform.position = Input.mousePosition;
         // Leaving the canvas drops the pot back at its start and ends the drag.
         if (!RectTransformUtility.RectangleContainsScreenPoint(canvasTransform as RectTransform, pos)) {
            pot.transform.localPosition = new Vector3(potStart.x, potStart.y, 0);
            ResetDrag();
         }
      }
      else {
         // While no button is held, the pot returns upright to its resting spot every frame.
         pot.transform.localEulerAngles = Vector3.zero;
         pot.transform.localPosition = new Vector3(452.03f, 500.08f, 0.0f);
      }

      // Move down pot and open
      if (
         pot.transform.position.x > potTrigger.position.x &&
         pot.transform.position.y < potTrigger.position.y &&
         pot.transform.localPosition.z == 0 &&
         isPouring == false
      ) {
         // The pour pose is taken only when the pot's local z is 0 and no pour is running.
         pot.transform.localPosition = new Vector3(452.03f, 256f, 0.0f);
         pot.transform.localEulerAngles = Vector3.forward * -39f;
         stream.SetActive(true);
         // Queued each time the pour pose is taken; FinishPouring cancels any calls still pending.
         Invoke(nameof(FinishPouring), 2f);
         // Within 0.3s of the last change the pour is not started and the target cup is dropped;
         // the pose stays until the queued FinishPouring runs.
         if (Time.time - lastPourStateChange >= 0.3) {
            sfx.Pause();
            isPouring = true;
            sfx.Play();
            lastPourStateChange = Time.time;
         }
         else {
            targetedTea = null;
         }

         // Returns so the triggers are checked on the next frame.
         return;
      }

      // Triggers
      Vector3 position = pot.transform.position;
      bool hitTrigger = false;
      for (var i = 0; i < teaTriggers.Length; ++i) {
         if (PointContainedByRect(teaTriggers[i], position)) {
            hitTrigger = true;
            // Finds the cup by going up two parents from the trigger and taking the first child of
            // the HorizontalLayoutGroup below.
            var teaCup = teaTriggers[i].parent.parent.GetComponentInChildren<HorizontalLayoutGroup>().transform.GetChild(0).gameObject;
            // Trigger 0 starts a pour. A later trigger ends it, but only when nothing is pouring
            // or when the cup is the one being poured.
            if (i == 0 && isPouring == false) {
               SetPouring(true, teaCup);
            }
            else if (i > 0 && (isPouring == false || (isPouring == true && teaCup == targetedTea))) {
               SetPouring(false, teaCup);
            }
         }
      }

      // Leaving every trigger while a cup is still targeted ends that cup's pour.
      if (hitTrigger == false && targetedTea != null) {
         SetPouring(false, null);
      }
   }

   private void FinishPouring() {
      potItem.Reset();
      pot.transform.localPosition = new Vector3(452.03f, 500.08f, 0.0f);
      pot.transform.localEulerAngles = Vector3.zero;
      stream.SetActive(false);
      sfx.Pause();
      isPouring = false;
      // Removes any other queued FinishPouring calls, since repeated Invoke calls can queue
      // several.
      CancelInvoke(nameof(FinishPouring));
   }

   private void SetPouring(bool shouldPour, GameObject teaCup) {
      // Shrink tea cup and add leaves
      if (shouldPour == false && isPouring == true) {
         // Ending a pour turns the cup faint, hides its leaves and adds it to finishedTeas.
         targetedTea.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.14f);

         var leaves = targetedTea.GetComponentsInChildren<Transform>(true);
         foreach (var leaf in leaves[1..]) {
            leaf.gameObject.SetActive(false);
         }

         finishedTeas.Add(targetedTea);
         targetedTea = null;
         // Every trigger's cup poured: the task is done.
         if (System.Array.TrueForAll(teaTriggers, trigger => finishedTeas.Contains(trigger.parent.parent.GetComponentInChildren<HorizontalLayoutGroup>().transform.GetChild(0).gameObject)))
            CompleteTask();
      }
      else if (shouldPour == true && isPouring == false) {
         targetedTea = teaCup;

         var leaves = targetedTea.GetComponentsInChildren<Transform>(true);
         // Number of leaves to show, drawn from RandomGenerator.
         int randomLeaf = RandomGenerator.NextInt(1, 3);
         int spawnedLeaves = 0;
         bool lastLeafSpawned = false;
         // Passes over the leaves repeat until the count is reached. The first leaf checked always
         // spawns, since none has spawned yet; each later leaf has even odds.
         while (spawnedLeaves < randomLeaf) {
            foreach (var leaf in leaves[1..]) {
               if (spawnedLeaves >= randomLeaf) {
                  break;
               }

               if (RandomGenerator.NextFloat() <= 0.5f || lastLeafSpawned == false && spawnedLeaves == 0) {
                  leaf.gameObject.SetActive(true);
                  spawnedLeaves += 1;
                  lastLeafSpawned = true;
               }
               else {
                  lastLeafSpawned = false;
               }
            }
         }
      }

      // Lerp cup size
      if (pot.transform.localPosition.z != 200f) // Pour down complete
      {
         // Each call re-queues FinishPouring. If the last change was 0.3s ago or more, the sound
         // restarts and the pour goes on; otherwise the cup is dropped and the pour ends at once.
         if (isPouring == true && shouldPour == true) {
            targetedTea.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            Invoke(nameof(FinishPouring), 2f);
            if (Time.time - lastPourStateChange >= 0.3) {
               sfx.Pause();
               sfx.Play();
               lastPourStateChange = Time.time;
               return;
            }

            targetedTea = null;
            FinishPouring();
         }
         // The same 0.3s rule applies when ending a pour; the null check covers a target already
         // cleared above.
         if (isPouring == true && shouldPour == false) {
            if (targetedTea != null) {
               targetedTea.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.14f);
            }
            Invoke(nameof(FinishPouring), 2f);
            if (Time.time - lastPourStateChange >= 0.3) {
               sfx.Pause();
               sfx.Play();
               lastPourStateChange = Time.time;
               return;
            }

            targetedTea = null;
            FinishPouring();
         }
      }
      else { // Pour done
         if (isPouring == true && shouldPour == false) { // Reset pouring
            Invoke(nameof(FinishPouring), 2f);
            if (Time.time - lastPourStateChange >= 0.3) {
               sfx.Pause();
               sfx.Play();
               lastPourStateChange = Time.time;
               return;
            }

            targetedTea = null;
            FinishPouring();
         }
         else if (shouldPour == true && isPouring == false) { // Fill cup
            targetedTea.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            isPouring = true; // Say pour over
         }
         else {
            // Any other combination ends the pour immediately.
            FinishPouring();
         }
      }
   }

   private bool PointContainedByRect(RectTransform rect, Vector3 point) {
      // Uses the overload without a camera argument.
      return RectTransformUtility.RectangleContainsScreenPoint(rect, point);
   }

   public void ChangPotGrabbedState(bool grabbed) {
      // Sets whether the pot's image receives pointer raycasts.
      pot.GetComponent<Image>().raycastTarget = grabbed;
   }

   public void OnGamepadConnected() {
      // The gamepad cursor needs potTrigger and every cup trigger active; a disconnect hides them
      // again unless the panel is closing.
      potTrigger.gameObject.SetActive(true);

      foreach (var obstacle in teaTriggers) {
         obstacle.gameObject.SetActive(true);
      }
   }

   public void OnGamepadDisconnected(bool closingPanel) {
      if (!closingPanel) {
         potTrigger.gameObject.SetActive(false);
         foreach (var obstacle in teaTriggers) {
            obstacle.gameObject.SetActive(false);
         }
      }
   }

   public void OnGamepadUpdate() {
      // Move pot
      if (InputControl.Instance.PlayerCanMove) {
         if (Input.GetButton("Accept")) {
            // While Accept is held, the pot sits at the last drag position kept by the base panel.
            pot.transform.position = lastDragMousePosition;
         }
         else {
            pot.transform.localEulerAngles = Vector3.zero;
            pot.transform.localPosition = new Vector3(452.03f, 500.08f, 0.0f);
         }
      }

      // Move down pot and open
      if (
         pot.transform.position.x > potTrigger.position.x &&
         pot.transform.position.y < potTrigger.position.y &&
         pot.transform.localPosition.z == 0 &&
         isPouring == false
      ) {
         // This block follows the same pour-zone and trigger logic as Update.
         pot.transform.localPosition = new Vector3(452.03f, 256f, 0.0f);
         pot.transform.localEulerAngles = Vector3.forward * -39f;
         stream.SetActive(true);
         Invoke(nameof(FinishPouring), 2f);
         if (Time.time - lastPourStateChange >= 0.3) {
            sfx.Pause();
            isPouring = true;
            sfx.Play();
            lastPourStateChange = Time.time;
         }
         else {
            targetedTea = null;
         }

         return;
      }

      // Triggers
      Vector3 position = pot.transform.position;
      bool hitTrigger = false;
      for (var i = 0; i < teaTriggers.Length; ++i) {
         if (PointContainedByRect(teaTriggers[i], position)) {
            hitTrigger = true;
            var teaCup = teaTriggers[i].parent.parent.GetComponentInChildren<HorizontalLayoutGroup>().transform.GetChild(0).gameObject;
            if (i == 0 && isPouring == false) {
               SetPouring(true, teaCup);
            }
            else if (i > 0 && (isPouring == false || (isPouring == true && teaCup == targetedTea))) {
               SetPouring(false, teaCup);
            }
         }
      }

      if (hitTrigger == false && targetedTea != null) {
         SetPouring(false, null);
      }
   }
}
