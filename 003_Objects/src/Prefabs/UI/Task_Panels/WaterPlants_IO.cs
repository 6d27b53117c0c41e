/*
 * A spray-bottle panel for reviving plants. On opening, the bottle fades in over 0.5 s in Update
 * before the handle shows. Plants already marked 1 in TaskHandler's shared plantsNotNeedingWater
 * array show their finished sprite. SetActiveTarget and ReleaseActiveTarget track the target under
 * the bottle, and Spray flags the plant with the same index in gettingSprayed and runs the win
 * check. FixedUpdate raises each flagged, unhealed plant's greenness step by step until it is
 * healed, then writes 1 back to the shared array. The bottle animation speed follows mouse
 * movement or the gamepad cursor. targets, plantObjects and all sprite arrays must line up by
 * index.
 */
using System;
using Handlers.GameHandlers.TaskHandlers;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels {
    public class WaterPlants_IO : TaskPanel {
        [SerializeField] private GameObject bottle;
        [SerializeField] private GameObject handle;
        [SerializeField] private Sprite[] bottleImages;
        [SerializeField] private GameObject[] plantObjects;
        [SerializeField] private Sprite[] finishedPlantSprites;
        [SerializeField] private Sprite[] startPlantSprites;
        [SerializeField] private GameObject[] targets;
        [SerializeField] private AudioClip[] sfx;

        /// <summary>Whether the mouse is over the panel.</summary>
        private bool mouseInTask => transform is RectTransform panelRect && RectTransformUtility.RectangleContainsScreenPoint(panelRect, Input.mousePosition);
        private Image bottleImage;
        private Image[] plantImages;
        private Animator bottleAnim;

        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;

        private float posX, posY;

        private RectTransform dragItemRct;
        private GameObject activeTarget;

        private bool[] gettingSprayed;
        /// <summary>
        /// Per-plant greenness from 0 to 1, rebuilt at zero on each enable.
        /// </summary>
        private float[] plantGreenValues;

        private float startTime, duration, progress;
        private bool spraying;
        [SerializeField] private GamepadCursor gamepadCursor;

        /// <summary>
        /// Caches the bottle and plant components that every other method uses.
        /// </summary>
        private void Start() {
            bottleImage = bottle.GetComponent<Image>();
            bottleAnim = bottle.GetComponent<Animator>();
            plantImages = new Image[plantObjects.Length];
            for (int i = 0; i < plantObjects.Length; i++) {
                plantImages[i] = plantObjects[i].GetComponent<Image>();
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            // Unity runs OnEnable before Start on first activation, so the cache is filled here if
            // still empty.
            if (plantImages == null) Start();
            for (int i = 0; i < plantObjects.Length; i++) {
                // Reads the shared heal state, so plants healed in an earlier session stay
                // finished.
                if (TaskHandler.instance.plantsNotNeedingWater[i] == 1) {
                    plantImages[i].sprite = finishedPlantSprites[i];
                }
            }
            bottle.transform.localPosition = new Vector3(0, 550, 0);
            progress = 0;
            // startTime and duration drive the fade in Update, where progress goes from 0 to 1.
            startTime = Time.time;
            duration = 0.5f;
            spraying = true;
            handle.SetActive(false);
            Functions.SetColorAlpha(bottleImage, 0);
            plantGreenValues = new float[plantObjects.Length];
            gettingSprayed = new bool[plantObjects.Length];
            foreach (var t in targets) {
                t.SetActive(false);
                t.transform.localScale = new Vector3(1, 1, 1);
                t.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            for (int i = 0; i < gettingSprayed.Length; i++) {
                if (plantImages[i].sprite == startPlantSprites[i]) {
                    gettingSprayed[i] = false;
                }
            }
            bottleAnim.StopPlayback();
            bottleAnim.enabled = false;
            gamepadCursor.GetMouseStats(posX, posY, -100 , mainFrame.sizeDelta.y, padding, null, 0.75f);
        }

        private void OnDisable() {
            gamepadCursor.OnClose();
        }

        private void Update() {
            if (spraying) {
                // E.g. 0.25 s after opening gives 0.25 / 0.5 = 0.5, half alpha; clamped so alpha
                // stops at 1.
                progress = (Time.time - startTime) / duration;
                progress = Mathf.Clamp(progress, 0, 1);
                Functions.SetColorAlpha(bottleImage, Mathf.Lerp(0, 1, progress));

                if (progress >= 1) {
                    handle.SetActive(true);
                    spraying = false;
                }
            }

            if (gamepadCursor.isOnGamepad) {
                // With a gamepad the animation stops when currentGamepadAngle equals -1 and
                // otherwise runs at 6.
                bottleAnim.speed = (gamepadCursor.currentGamepadAngle == -1) ? 0f : 6f;
            } else {
                var velocity = Mouse.current.delta.ReadValue();
                // The larger axis of this frame's mouse delta, divided by 7 and clamped to 1..6: a
                // delta of (21, -4) gives 3, and (2, 1) gives 1. Outside the panel the speed is 0.
                float speed = Math.Max(Math.Abs(velocity.x), Math.Abs(velocity.y));
                bottleAnim.speed = (mouseInTask) ? Math.Min(Math.Max(speed / 7, 1), 6) : 0f;
            }
        }

        private void FixedUpdate() {
            for (int i = 0; i < plantObjects.Length; i++) {
                if (TaskHandler.instance.plantsNotNeedingWater[i] == 0) {
                    // +0.01 per physics step, so a plant flagged from 0 needs about 100 steps to
                    // reach the heal threshold.
                    if (gettingSprayed[i] && plantGreenValues[i] < 1) {
                        plantGreenValues[i] += 0.01f; 
                        plantImages[i].sprite = startPlantSprites[i];
                        Functions.SetColorGreenness(plantImages[i], plantGreenValues[i]);

                        if (plantGreenValues[i] >= 0.995f) {
                            // Expects a ParticleSystem on the plant's fourth child; turning off
                            // looping lets its current cycle run out.
                            var particleEffect = plantObjects[i].transform.GetChild(3);
                            var particleMain = particleEffect.GetComponent<ParticleSystem>().main;
                            particleMain.loop = false;
                            if (particleEffect.childCount > 0) {
                                particleEffect.GetChild(0).gameObject.SetActive(false);
                            }
                            AudioManager.instance.Play("Plant_Healed");
                            // Writing 1 ends this plant's updates and makes later opens show it
                            // finished.
                            TaskHandler.instance.plantsNotNeedingWater[i] = 1;
                            plantGreenValues[i] = 1f;
                            Functions.SetColorGreenness(plantImages[i], 1f);
                            plantImages[i].sprite = finishedPlantSprites[i];
                        }
                    }
                }
            }
        }

        private void CheckWinCondition() {
            var count = 0;
            foreach (var t in gettingSprayed) {
                if (t) {
                    count++;
                }
            }

            // Counts plants sprayed at least once, not healed ones, so completion does not wait
            // for the greenness to finish.
            if (count == TaskHandler.instance.totalPlantsNeedingWater) {
                CompleteAndClose();
            }
        }

        private Vector2 ClampedDrag(Vector3 pos) {
            var cast = pos - new Vector3(posX, posY, 0f);

            var difX = Math.Abs(posX - pos.x);
            var difY = Math.Abs(posY - pos.y);
            var dist = Math.Sqrt((difX * difX) + (difY * difY));
            var radiusStep = mainFrame.rect.width / 2 + 50;

            Vector3 newPos = new Vector3();
            
            // Same circle clamp as the cursor path, with early returns; radius is half the frame
            // width plus 50.
            if (dist <= radiusStep) {
                newPos.x = posX + cast.x;
                newPos.y = posY + cast.y;
                return newPos;
            }

            if (cast.x == 0) {
                newPos.x = posX;
                newPos.y = posY + (cast.y > 0 ? radiusStep : -radiusStep);
                return newPos;
            }

            double slope = cast.y / cast.x;
            double newCast = Mathf.Sqrt((float)(radiusStep * radiusStep / (1 + (slope * slope))));
                
            if (cast.x > 0) {
                newPos.x = posX + (float)newCast;
                newPos.y = posY + (float)(slope * newCast);
            } else {
                newPos.x = posX - (float)newCast;
                newPos.y = posY - (float)(slope * newCast);
            }
            
            return newPos;
        }

        public void Spray() {
            // With no target under the bottle, nothing is flagged and no win check runs.
            if (activeTarget == null) return;

            for (int i = 0; i < targets.Length; i++) {
                // A target's index doubles as its plant's index.
                if (activeTarget != targets[i]) continue;
                // Started only when not already playing, so repeated Spray calls do not restart
                // the sound.
                if (!AudioManager.instance.GetSFXSourceIfPlaying("Spray")) {
                    AudioManager.instance.Play("Spray");
                }
                gettingSprayed[i] = true;
            }
            CheckWinCondition();
        }

        public void StopSpray() {
            AudioManager.instance.Stop("Spray");
        }

        public void SetActiveTarget(GameObject dirt) {
            activeTarget = dirt;
            // The target object is shown while it is the active one.
            dirt.SetActive(true);
        }

        public void ReleaseActiveTarget() {
            // Hides and clears the target, so Spray is a no-op until the next SetActiveTarget.
            activeTarget.SetActive(false);
            activeTarget = null;
        }
    }
}
