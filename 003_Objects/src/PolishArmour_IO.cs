/*
 * Cleans stains by dragging a cloth over them. Each counted Wipe fades the touched stain by a
 * quarter of its alpha. A stain that reaches zero is hidden and its colour restored, and the task
 * completes once all stains are inactive. Enabling or disabling the panel brings every stain back
 * at full opacity.
 */
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

public class PolishArmour_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor {
   [SerializeField] private GameObject[] stains;
   [SerializeField] private GameObject cloth;
   [SerializeField] private AudioClip[] audioClipWipes;
   
   private DraggableItem clothDrag;
   private Image stainImage;
   private Vector2 clothPos;
   private float lastWipe;
   private Vector2 lastClothPos;

   protected override void Awake() {
      base.Awake();
      
      clothDrag = GetComponentInChildren<DraggableItem>().Initialize(this);
   }

   protected override void OnEnable() {
      base.OnEnable();

      lastWipe = 0f;
      
      if (HasCompletedTask()) {
         completedPanel.SetActive(true);
         GrayscaleButton button = GetComponentInChildren<GrayscaleButton>();
         button.Interactable(false);
         
         taskFinished = true;
         return;
      }
      
      for (int i = 0; i < stains.Length; i++) {
         stains[i].SetActive(true);
         stainImage = stains[i].GetComponent<Image>();
         stainImage.color = new Color(1f, 1f, 1f, 1f);
      }
      
      completedPanel.SetActive(false);
      cloth.SetActive(false);
   }

   private void OnDisable() {
      for (int i = 0; i < stains.Length; i++) {
         stains[i].SetActive(true);
         stainImage = stains[i].GetComponent<Image>();
         stainImage.color = new Color(1f, 1f, 1f, 1f);
      }
   }

   private void Update() {
      if (Input.GetMouseButton(0)) {
         cloth.transform.position = Input.mousePosition;
      }
      
      clothPos = cloth.transform.position;

      lastWipe += Time.deltaTime;
   }

   public void PickUpCloth(GameObject item) {
      cloth.SetActive(true);
   }

   public void ReleaseMouseButton() {
      cloth.SetActive(false);
   }

   public void Wipe(GameObject stain) {
      if (stain == null) {
         return;
      }

      // Measures how far the cloth moved since the previous Wipe call; the baseline is stored
      // before the early return, so even a slow pass resets it.
      float velocity = (lastClothPos - clothPos).magnitude;
      lastClothPos = clothPos;
      // A wipe counts only after at least 4 units of movement and 0.2s since the last counted
      // wipe.
      if (velocity < 4f || lastWipe < 0.2f) {
         return;
      }

      lastWipe = 0f;
      AudioSource.PlayClipAtPoint(audioClipWipes[RandomGenerator.NextInt(2, 4)], new Vector3(0f, 0f, 0f));
      stainImage = stain.GetComponent<Image>();
      Color color = stainImage.color;
      // From full opacity, four counted wipes reach zero: 1, 0.75, 0.5, 0.25, 0.
      color.a -= 0.25f;
      stainImage.color = color;
      if (color.a <= 0f) {
         ResetStain();
      }
   }
   
   private void ResetStain() {
      stainImage.gameObject.SetActive(false);
      // Alpha is restored now so the stain shows at full strength when it is reactivated.
      stainImage.color = new Color(1f, 1f, 1f, 1f);
      CheckWinCondition();
   }

   private void CheckWinCondition() {
      // The taskFinished guard stops the task from completing a second time.
      if (!taskFinished && stains.All(stain => !stain.activeSelf)) {
         CompleteTask();
      }
   }

   public void OnGamepadConnected() {
      cloth.SetActive(true);
   }

   public void OnGamepadDisconnected(bool closingPanel) {
      cloth.SetActive(false);
   }
}
