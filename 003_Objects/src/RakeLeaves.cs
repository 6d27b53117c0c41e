/*
 * Rakes leaves into a pile. Each physics tick the rake moves toward the pointer in a capped step.
 * While the rake sits in a band above pileTrigger, every visible leaf is hidden with a poof
 * animation and a sound. If the rake is higher than the pile but outside that band, the hidden
 * leaves come back. The task completes 0.2s after ten or more leaves are hidden. OnEnable gives
 * each leaf its own sprite and fills the image and position caches that FixedUpdate reads.
 */
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class RakeLeaves : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {
   [SerializeField] private GameObject rake;
   [SerializeField] private GameObject[] leaves;
   [SerializeField] private Sprite[] leafSprites;
   [SerializeField] private RectTransform pileTrigger;
   [SerializeField] private GameObject poofPrefab;
   [SerializeField] private SfxGroup sfx;

   private Vector3 rakePos;

   private DraggableItem rakeItem;
   private Dictionary<GameObject, Image> leafImages;
   private Dictionary<GameObject, Vector3> leafPositions;

   protected override void Awake() {
      base.Awake();

      rakeItem = GetComponentInChildren<DraggableItem>().Initialize(this);
   }

   protected override void OnEnable() {
      base.OnEnable();

      // Only the parity is used, to pick the left or the right start at x ±150.
      var rng = RandomGenerator.NextInt(1, 11);

      var startPositions = new Vector3[] { new(-150, 90, 0), new(150, 90, 0), }; // Horizontal rake

      var horizontalStart = startPositions[rng % 2];

      rakePos = horizontalStart;
      rake.GetComponent<RectTransform>().localEulerAngles = Vector3.zero;

      rake.SetActive(true);
      leafImages = new Dictionary<GameObject, Image>();
      leafPositions = new Dictionary<GameObject, Vector3>();
      // A pool of indices drawn without replacement, so no two leaves share a sprite; leafSprites
      // needs at least as many entries as leaves.
      var list = new List<int>();
      for (int i = 0; i < leaves.Length; i++) {
         list.Add(i);
      }

      if (HasCompletedTask()) {
         completedPanel.SetActive(true);
         var button = GetComponentInChildren<GrayscaleButton>();
         button.Interactable(false);
         taskFinished = true;
         foreach (var leaf in leaves) {
            leaf.SetActive(false);
         }

         // Returns before the caches are filled, so FixedUpdate still moves the rake but skips the
         // raking.
         return;
      }

      completedPanel.SetActive(false);

      foreach (var t in leaves) {
         int n = RandomGenerator.NextInt(0, list.Count);
         int value = list[n];
         list.RemoveAt(n);
         // The leaf's own Image comes first; the sprite goes on the first child Image.
         foreach (var image in t.GetComponentsInChildren<Image>()) {
            if (image.gameObject != t) {
               image.sprite = leafSprites[value];
               break;
            }
         }
         t.SetActive(true);
         t.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
      }

      for (var i = 0; i < leaves.Length; ++i) {
         leafImages[leaves[i]] = leaves[i].GetComponent<Image>();
         leafPositions[leaves[i]] = leaves[i].transform.position;
      }
   }

   private void OnDisable() {
      foreach (var leaf in leaves) {
         leaf.SetActive(false);
      }
   }

   private void FixedUpdate() {
      var rakePos = rake.GetComponent<RectTransform>().position;
      if (Input.GetMouseButton(0)) {
         var newPosition = Vector3.zero;

         // The rake moves at most 115 units per tick: with the pointer 300 units away, it moves
         // 115 units toward it.
         var dist = Vector3.Distance(rakePos, Input.mousePosition);
         if (dist <= 115) {
            newPosition = Input.mousePosition;
         }
         else {
            var dir = Input.mousePosition - rakePos;
            var norm = Vector3.Normalize(dir);
            newPosition = rakePos + norm * 115;
         }

         rake.transform.position = newPosition;
      }

      if (leafImages.Count == 0) {
         return;
      }

      if (
         rakePos.y > pileTrigger.position.y - 20
         && rakePos.x < pileTrigger.position.x + 40
         && rakePos.x > pileTrigger.position.x - 40
      ) {
         // Band reached: the rake is above pileTrigger's y minus 20 and within 40 of its x.
         bool raked = false;
         foreach (var leaf in leaves) {
            // Already-hidden leaves are skipped, so each leaf gets one poof per rake.
            if (leafImages[leaf].color.a == 0) {
               continue;
            }

            leafImages[leaf].color = new Color(1f, 1f, 1f, 0f);
            sfx.Play();
            var poof = Instantiate(poofPrefab);
            poof.transform.SetParent(transform);
            // The poof is placed on the pile's row with a random horizontal offset.
            poof.transform.localPosition = pileTrigger.localPosition + Vector3.right * RandomGenerator.NextInt(-144, 145);
            var spine = poof.GetComponentInChildren<Spine.Unity.SkeletonGraphic>();
            spine.Initialize(true);
            spine.Skeleton.SetSkin(RandomGenerator.NextInt(0, 2) == 0 ? "cloud_1" : "cloud_2");
            // The poof's own AudioSource is removed because the sfx group plays the sound.
            Destroy(poof.GetComponentInChildren<AudioSource>());
            raked = true;
         }

         if (raked) {
            CheckWinCondition();
         }
      }
      else if (rakePos.y > pileTrigger.position.y) {
         // Reached only when the rake is above the pile but to one side of the band; every hidden
         // leaf is shown again.
         foreach (var leaf in leaves) {
            if (leafImages[leaf].color.a != 0) {
               continue;
            }

            leafImages[leaf].color = new Color(1f, 1f, 1f, 1f);
            // Records where the restored leaf now sits.
            leafPositions[leaf] = leaf.transform.position;
         }
      }
   }

   private void CheckWinCondition() {
      // Counts the hidden leaves among all leaves; ten or more completes the task.
      if (leaves.Count(l => leafImages[l].color.a == 0) >= 10) {
         // Delayed so the last poof is seen; every raking step while ten are hidden queues another
         // CompleteTask.
         Invoke(nameof(CompleteTask), 0.2f);
      }
   }

   public void ChangeRakeState(bool grabbed) {
      rake.GetComponent<Image>().raycastTarget = grabbed;
   }

   public void OnGamepadConnected() {
      foreach (var leaf in leaves) {
         // With a gamepad, leaves stop catching raycasts; a disconnect turns this back on unless
         // the panel is closing.
         leaf.GetComponent<Image>().raycastTarget = false;
      }
   }

   public void OnGamepadDisconnected(bool closingPanel) {
      if (!closingPanel) {
         foreach (var leaf in leaves) {
            leaf.GetComponent<Image>().raycastTarget = true;
         }
      }
   }

   public void OnGamepadUpdate() {
   }
}
