/*
 * Runs a shooting panel. Ducks spawned under the ducks container report pointer hover to it, and
 * ShootLasers plays the turret animation, effect and sound. Each collider that enters the laser's
 * trigger is exploded, destroyed and counted against targetsToKill, and when none are left the
 * panel sends its game event. After ReduceShots, Update runs a short recharge before the four shot
 * icons come back. The main frame is rescaled whenever the canvas size changes so it fits the
 * screen's aspect ratio.
 */
using Cysharp.Threading.Tasks;
using static GamepadCursor;
using Prefabs.UI.Task_Panels.Common;
using Systems.SFX_Management;
using Systems.Tasks_Management;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    public class ShootDuck_IO : TaskPanel
    {
        private float shootAngle;

        [SerializeField] private Canvas canvas;
        [SerializeField] private GameObject panel;
        [SerializeField] private GameObject turret;
        private Animator turretAnimator;

        [SerializeField] private GameObject[] shots;
        [SerializeField] private Sprite[] ammoSprites;

        [SerializeField] private GameObject ducks;
        [SerializeField] private GameObject explosions;
        [SerializeField] private DuckHandler duckPrefab;
        [SerializeField] private GameObject explodePrefab;
        [SerializeField] private GameObject[] targetsToKill;
        [SerializeField] private AudioClip[] sfx;

        [SerializeField] private GameObject laserBeamObj;
        [SerializeField] private Image laser;
        [SerializeField] private Sprite nullLaserSprite;
        [SerializeField] private RectTransform mainFrame; // The main scaleable frame
        [SerializeField] private BoxCollider2D laserCollider;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        private Image laserBeam;
        private float startTime;
        private float laserDuration;
        private Vector2 shotPos;
        private int targetCount;
        private GameObject activeTarget;

        /// <summary>Set after a shot while the shots recharge; the shots come back laserDuration / 10 seconds later.</summary>
        private bool respawnLaser;
        private int shotsCount = 4;
        private bool duckIsMoving;

#region MonoBehaviour Functions

        protected override void OnEnable()
        {
            // Every target is to be shot again.
            targetCount = targetsToKill.Length;
            // For the task token checked here, the containers, laser beam and laser image are
            // taken from fixed child positions under the launcher's PrefabHandler, so that
            // hierarchy order must stay as it is; a TaskLauncher must sit above this panel.
            if (GetComponentInParent<TaskLauncher>()._taskToken == "Task_ShootingDucks")
            {
                PrefabHandler prefabHandler = GetComponentInParent<TaskLauncher>().gameObject.GetComponent<PrefabHandler>();
                ducks = prefabHandler.gameObject.transform.GetChild(1).GetChild(1).gameObject;
                explosions = prefabHandler.gameObject.transform.GetChild(1).GetChild(2).gameObject;
                laserBeamObj = prefabHandler.gameObject.transform.GetChild(1).GetChild(4).gameObject;
                ParticleSystem[] particleSystem = laserBeamObj.GetComponentsInChildren<ParticleSystem>();

                foreach (ParticleSystem system in particleSystem)
                {
                    ParticleSystem.MainModule main = system.main;
                    // Every particle system under the laser beam runs at 0.8 of normal speed; the
                    // main module is a handle, so setting it changes the system itself.
                    main.simulationSpeed = 0.8f;
                }

                laser = prefabHandler.gameObject.transform.GetChild(1).GetChild(5)
                    .GetComponentInChildren<Image>();
            }
        }

        private void Start()
        {
            turretAnimator = turret.GetComponent<Animator>();
        }

        void Update()
        {
            CheckCanShoot();

            // Any sprite put on the laser is replaced with nullLaserSprite on the next frame; this
            // is skipped when either one is missing or they already match.
            if (!laser || !nullLaserSprite || laser.sprite == nullLaserSprite)
                return;

            laser.sprite = nullLaserSprite;
        }

        public void ShootLasers()
        {
            turretAnimator.Play("RC_Turret_Cannon");
            DequeuedEffectsEventSource.Instance.QueueEffect(new DuckTaskEffect(2f, 0f));
            SfxController.Instance.PlaySound(sfx[0]);
        }

        private void ReduceTargets()
        {
            // Example with three targets: hits take the count to 2, then to 1, which gives
            // targetsToKill[0] four more seconds, then to 0, which sends the game event. Later
            // hits send it again, since the test is at or below zero.
            targetCount -= 1;

            if (targetCount == 1)
                targetsToKill[0].GetComponent<DuckIO>().AddRemainingTime(4);

            if (targetCount <= 0)
                CheckWinCondition();
        }

        private void CheckWinCondition()
            => gameObject.SendGameEvent();

        public void ReduceShots()
        {
            // A PlayfieldVoice must sit above the panel; the shot starts the recharge timer with
            // laserDuration 4.
            GetComponentInParent<PlayfieldVoice>().PlaySFX(sfx[1]);

            respawnLaser = true;
            startTime = Time.realtimeSinceStartup;
            laserDuration = 4;
        }

        ///<summary>Checks if player can shoot again.</summary>
        private void CheckCanShoot()
        {
            if (!respawnLaser)
                return;

            var time = Time.realtimeSinceStartup - startTime;
            Debug.Log($"Start time : {time}");

            // Both sides are scaled, so the test is time > laserDuration / 10: with laserDuration
            // 4 the shots return just after 0.4 s.
            var checkDur = laserDuration * 10f;
            var checkBy100 = time * 100;
            var check = checkDur < checkBy100;

            if (!check)
                return;

            respawnLaser = false;
            startTime = Time.realtimeSinceStartup;

            // All four shot icons come back together, and shotsCount is refilled to match.
            shots[3].SetActive(true);
            shots[2].SetActive(true);
            shots[1].SetActive(true);
            shots[0].SetActive(true);
            shotsCount = 4;
            duckIsMoving = true;
            SfxController.Instance.PlaySound(sfx[2]);
        }

        /// <summary>
        /// DuckHandler sets this on pointer enter or press; pointer exit and LaserHandler's trigger
        /// exit clear it.
        /// </summary>
        public void ActivateTarget(GameObject duck)
            => activeTarget = duck;

        public void DeactivateTarget()
            => activeTarget = null;

        ///<summary>Causes random ducks to spawn.</summary>
        private IEnumerator SpawningDucks()
        {
            // Loops forever, adding one duck every two seconds until the coroutine is stopped.
            while (true)
            {
                yield return new WaitForSeconds(2f);

                // Each duck is parented under the ducks container and gets Setup before any of its
                // pointer handlers can use the parent script.
                var newDuck = Instantiate(duckPrefab, ducks.transform);
                newDuck.Setup(this, canvas);
            }
        }

        private Vector2 lastCanvasSize;

        private void OnRectTransformDimensionsChange()
        {
            if (canvas == null || mainFrame == null)
                return;

            var canvasRect = canvas.GetComponent<RectTransform>();

            if (canvasRect == null)
                return;

            Vector2 canvasSize = canvasRect.rect.size, frameSize = mainFrame.rect.size;

            // Skip if the canvas size hasn't changed
            if (lastCanvasSize ==  canvasSize)
                return;

            // lastCanvasSize starts at zero, so the first call with a real canvas size always
            // rescales.
            lastCanvasSize = canvasSize;

            // Account for larger/smaller aspect ratios like 20:9
            var canvasAspect = canvasSize.x / canvasSize.y;
            var frameAspect = frameSize.x / frameSize.y;

            // Fits the frame inside the canvas. A 1600 by 1200 canvas (1.33) with a 1920 by 1080
            // frame (1.78) is narrower, so width decides and the scale is 1600 / 1920 = 0.83. A
            // 2400 by 1080 canvas is wider, so height decides and the scale is 1.
            var scaleFactor = canvasAspect < frameAspect
                              ? canvasSize.x / frameSize.x
                              : canvasSize.y / frameSize.y;

            mainFrame.localScale = Vector3.one * scaleFactor;
        }
#endregion

#region Collision Detection

        /// <summary>
        /// Reached through LaserHandler; any collider entering the laser's trigger counts as a hit
        /// on a target.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D duck)
        {
            var newExplosion = Instantiate(explodePrefab, explosions.transform);
            var expRect = newExplosion.GetComponent<RectTransform>();
            var expImage = newExplosion.GetComponent<Image>();
            // The explosion takes the duck's anchored position with z 0 and is set to full
            // opacity.
            var duckPos = duck.GetComponent<RectTransform>().anchoredPosition;
            expRect.GetComponent<RectTransform>().anchoredPosition = new Vector3
            (
                duckPos.x,
                duckPos.y,
                0
            );
            expImage.color = new Color(expImage.color.r, expImage.color.g, expImage.color.b, 1f);
            // The duck is hidden at once because Destroy removes it only after the current frame's
            // updates; the remaining target count drops after that.
            duck.gameObject.SetActive(false);
            Destroy(duck.gameObject);
            ReduceTargets();
        }
#endregion

#region Clean-up Functions

        void OnDisable()
        {
            // The gamepad helper is turned off only when GetGamepadDisableAtEnd reports true; the
            // duck and explosion containers are destroyed together with everything spawned under
            // them.
            if (GetGamepadDisableAtEnd())
                gamepadTaskHelper.enabled = false;

            Destroy(ducks);
            Destroy(explosions);
        }

        private void OnDestroy()
        {
            // The turret is destroyed along with the panel if it still exists.
            if (turret)
                Destroy(turret);
        }
#endregion

        /// <summary>
        /// sfx needs at least four clips, since indices 0 to 3 are played across the panel.
        /// </summary>
        public void PlayBlastSound()
            => SfxController.Instance.PlaySound(sfx[3]);
    }
}
