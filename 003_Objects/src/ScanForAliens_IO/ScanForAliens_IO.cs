using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Cursor = UnityEngine.Cursor;
using Random = System.Random;
using LogType = Architecture.LogType;

namespace ScanForAliens_IO
{
    public partial class ScanForAliens_IO : TaskPanel, GamepadTaskHelper.IGamepadTask
    {
        /// <summary>
        /// Reference frame for the whole panel: its lossy x scale becomes UIScale, the pointer
        /// hovering it switches the reticle and cursor, and the goal wave's bounds are measured in
        /// its space.
        /// </summary>
        [Separator("Refs")]
        [SerializeField]
        private RectTransform mainFrame;

        /// <summary>
        /// Systems are reused between levels: StopLevel deactivates the ones used so the next
        /// generation can pick them again.
        /// </summary>
        [SerializeField] private ScanForAliens_IO_PlanetsSystem[] planetSystemsPool;
        /// <summary>
        /// SetupGauge switches every segment off; SetGauge does not touch them and shows progress
        /// through the sine waves instead.
        /// </summary>
        [SerializeField] private GameObject[]                     gauge;
        /// <summary>
        /// The moved content. Its anchoredPosition is the view offset that progress is measured
        /// from, StopLevel resets it to zero, and half the diagonal of its rect becomes
        /// maxDistancePossible.
        /// </summary>
        [SerializeField] private RectTransform                    galaxyRoot;
        [SerializeField] private Image                            bordersRectVisual;
        /// <summary>
        /// Placed systems must not overlap this rect, and isFar is measured from its
        /// anchoredPosition. SetupGameBorders scales it together with bordersRectVisual.
        /// </summary>
        [SerializeField] private RectTransform                    staticBordersRect;
        /// <summary>
        /// Shown only while the pointer is over mainFrame; ComputeInputs toggles it every call.
        /// </summary>
        [SerializeField] private RectTransform                    reticle;
        
        [Separator("Settings")]
        [SerializeField] private Box              galaxyArea;
        /// <summary>
        /// Number of systems per level, drawn once at the start of each generation.
        /// </summary>
        [SerializeField, MinMaxRange(0, 100)]     private MinMaxRangeInt planetSystemsCount;
        /// <summary>
        /// Range of the offsets that move a system around its chosen planet, multiplied by UIScale.
        /// One draw also picks the number of spawn passes: below 4 after scaling gives 1 to 3
        /// passes, otherwise 1 to 4.
        /// </summary>
        [SerializeField, MinMaxRange(-200, 200)]  private MinMaxRange    spawnNoiseDistance;

        [Separator("Gauge")]
        [SerializeField] private AnimationCurve gaugeProgressByDistance;
        /// <summary>
        /// Evaluated with the progress value; the clamped result is the lerp factor that carries
        /// the dynamic wave from its start shift and size onto the goal wave.
        /// </summary>
        [SerializeField] private AnimationCurve sinWaveProgressByDistance;
        [SerializeField] private AnimationCurve audioProgressByDistance;
        
        [Separator("SinWaves")]
        [SerializeField] private RectTransform sinWaveGoal;
        [SerializeField] private RectTransform sinWaveDynamic;
        /// <summary>
        /// Drawn twice per level: once, times UIScale and with a random sign, as the dynamic wave's
        /// first x offset from the goal, and once, times resolutionScale, as startXSinWave, which
        /// SetSinWaves lerps to zero.
        /// </summary>
        [SerializeField, MinMaxRange(0, 300)]    private MinMaxRange    xSinWaveShift;
        /// <summary>
        /// Start horizontal scale of the dynamic wave, times UIScale; SetSinWaves lerps it toward
        /// 1.
        /// </summary>
        [SerializeField, MinMaxRange(0.65f, 5f)] private MinMaxRange    sizeSinWaveShift;
        
        [Separator("Goal")] 
        [SerializeField] private float dstToValidGoal;
        /// <summary>
        /// Seconds the dynamic wave must stay on the goal without interruption before the task
        /// completes.
        /// </summary>
        [SerializeField] private float durationToValidGoal;

        [Separator("Camera")]
        [SerializeField] private float cameraSpeed;
        /// <summary>
        /// Scales gamepad movement per frame, together with UIScale.
        /// </summary>
        [SerializeField] private float cameraMaxSpeed;
        /// <summary>
        /// In mouse mode near the centre, inputs are zeroed when galaxyRoot is closer than this to
        /// mainFrame in world units.
        /// </summary>
        [SerializeField] private float deadzoneRangeMin;
        [SerializeField] private float deadzoneRangeMax;

        [Separator("Audio")] 
        [SerializeField] private AudioSource audioComponentWrong;
        [SerializeField] private AudioSource audioComponentGoal;
        [SerializeField] private AnimationCurve fadeAudioCurve;
        [SerializeField] private AnimationCurve pitchWrongAudioCurve;
        /// <summary>
        /// Upper bound of the signal's volume: fadeAudioCurve's clamped value is multiplied by it.
        /// </summary>
        [SerializeField] private float audiosVolume;
        
        /// <summary>
        /// Filled by the generation coroutine with the systems of the current level; StopLevel
        /// hides them again.
        /// </summary>
        private List<ScanForAliens_IO_PlanetsSystem> activePlanetSystems;
        /// <summary>
        /// Replaced by each system.Load() call, so during generation it holds the planets of the
        /// system being placed, which the overlap checks test against.
        /// </summary>
        private List<Planet> activePlanets;
        /// <summary>
        /// Set when generation finishes. UpdateProgress does nothing while it is null or while the
        /// galaxy is hidden.
        /// </summary>
        private Planet planetToFind;
        private Coroutine generateLevelCoroutine;

        /// <summary>
        /// Computed in OnEnable before generation, which reads it as the placement limit;
        /// GetProgress divides by it.
        /// </summary>
        private float maxDistancePossible;
        private float UIScale;
        private float resolutionScale;
        private bool isMoving;
        private float startXSinWave;
        private float startSizeSinWave;
        private float Speed => cameraSpeed * UIScale;

        /// <summary>
        /// A non-null handle means the on-goal timer is running. GetProgress uses it to detect
        /// entering and leaving the goal, so every stop must also null it.
        /// </summary>
        private Coroutine goalCoroutine;
        /// <summary>
        /// Written each frame by GetProgress through its out parameter and read by SetAudio in the
        /// same UpdateProgress call.
        /// </summary>
        private bool isOnGoal;

        private InputAction leftStickAction;
        /// <summary>
        /// The vector ApplyInputs uses in gamepad mode, rebuilt by every ComputeInputs call.
        /// </summary>
        private Vector2 stickValue;

        enum EControllerType
        {
            Mouse,
            Gamepad
        }
        /// <summary>
        /// Starts as Mouse, the enum's first value, and becomes Gamepad on any non-zero stick
        /// reading; nothing in this class sets it back to Mouse.
        /// </summary>
        private EControllerType lastControllerUsed;

        protected override void Awake()
        {
            base.Awake();
            leftStickAction = InputHandler.Controls.UI.LeftStick;
        }

        /// <summary>
        /// Each enable rebuilds the level from scratch. The measurements come first because
        /// SetupGameBorders and the generation coroutine read UIScale and maxDistancePossible.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            // The frame's scale on screen, and the screen's width against the 1920 layout.
            UIScale = mainFrame.lossyScale.x;
            // At 1280 pixels wide this gives 0.667, which shrinks startXSinWave by the same ratio.
            resolutionScale = Screen.width / 1920f;
            // The farthest a point of the galaxy is from its centre: the placement's limit and the
            // gauge's scale.
            maxDistancePossible = galaxyRoot.rect.size.magnitude * 0.5f;
            SetupGauge();
            SetupGameBorders();
            
            GenerateLevel();
        }
        
        /// <summary>
        /// Stops any running generation and tears down the previous level, so two generations never
        /// run at once or stack their systems.
        /// </summary>
        private void GenerateLevel()
        {
            StopGenerateLevelCoroutine();
            StopLevel();
            
            generateLevelCoroutine = StartCoroutine(C_GeneratingLevel());
        }

        /// <summary>
        /// Nulling the handle keeps the null check meaningful. The coroutine calls this at its end,
        /// so the handle is cleared once generation completes.
        /// </summary>
        private void StopGenerateLevelCoroutine()
        {
            if (generateLevelCoroutine != null)
            {
                StopCoroutine(generateLevelCoroutine);
                generateLevelCoroutine = null;
            }
        }
        
        /// <summary>
        /// Works one system at a time: it activates a pooled system, places it by random tries
        /// until it is clear of the static borders and close enough, then moves it around a chosen
        /// planet in spawn passes that yield a frame per attempt. After that it picks the target,
        /// sets the waves, waits a frame, shows the galaxy and starts both sounds.
        /// </summary>
        private IEnumerator C_GeneratingLevel()
        {
            activePlanetSystems = new List<ScanForAliens_IO_PlanetsSystem>();
            int nbSystems = planetSystemsCount.GetRandomValue();
            for (int i = nbSystems; --i >= 0;)
            {
                // An unused (hidden) system of the pool is taken and shown.
                ScanForAliens_IO_PlanetsSystem system = planetSystemsPool.GetToggled(false);
                system.gameObject.SetActive(true);

                RectTransform rectTransform = system.GetComponent<RectTransform>();
                float width  = rectTransform.rect.width;
                float height = rectTransform.rect.height;
                
                // Example: a 200 × 100 system in a 150-wide area widens it to 260, and the height
                // becomes at least 135.
                galaxyArea.width  = Mathf.Max(galaxyArea.width , width  * 1.3f);
                galaxyArea.height = Mathf.Max(galaxyArea.height, height * 1.35f);

                Vector2 position;
                Planet planet = null;

                // Every 20 failed tries the area grows by 50 per axis and the counter restarts, so
                // the loop keeps trying over a larger area instead of stopping.
                int placementTries = 20;
                bool isFar = false;
                // Placed at least once, at a position drawn in the galaxy area, and again at a new
                // one while the system overlaps the static borders or lies farther than
                // maxDistancePossible from them.
                do
                {
                    Box area = galaxyArea;
                    // The drawn point is moved left and down by the system's full width and height
                    // before SetAPivot places the system there.
                    position = new Vector2(
                        area.GetRandomPosX() - rectTransform.rect.width,
                        area.GetRandomPosY() - rectTransform.rect.height
                    );
                    rectTransform.SetAPivot(position);
                    // Each try reloads the system, so activePlanets is replaced by the list of
                    // that try and one random planet from it is shown.
                    activePlanets = system.Load();
                    planet = activePlanets.GetRandomElement();
                    planet.gameObject.SetActive(true);
						
                    // Random.Range with ints excludes the maximum, so r runs from -80 to 79; with
                    // UIScale 1 and r = -40 the marker's uniform scale is 0.6.
                    float coef = 1f + UIScale * UnityEngine.Random.Range(-80, 80) / 100f;
                    planet.skew = new Vector2(0, 0);

                    RectTransform marker = planet.instantiateRotationMarker();
						
                    marker.rotation  = Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360));
                    marker.localScale = new Vector3(coef, coef, coef);
						
                    placementTries -= 1;
                    if (placementTries <= 0)
                    {
                        placementTries = 20;

                        galaxyArea.width  += 50;
                        galaxyArea.height += 50;
                    }
					
                    // Measured from the static borders' anchored position to the new pivot
                    // position.
                    isFar = Vector2.Distance(position, staticBordersRect.anchoredPosition) > maxDistancePossible;
                } while (rectTransform.overlaps(staticBordersRect, allowInverse: true) || isFar);

                // Centre for the spawn offsets below; it keeps the planet picked by the last
                // placement try.
                Vector2 planetPosition = planet.GetComponent<RectTransform>().anchoredPosition;

                // Example: a draw of -50 with UIScale 1 is below 4, so there are 1 to 3 passes; a
                // draw of 150 gives 1 to 4.
                int _nSpawn = spawnNoiseDistance.GetRandomValue() * UIScale < 4 ? UnityEngine.Random.Range(1, 4) : UnityEngine.Random.Range(1, 5);

                for (int spawn = 0; spawn < _nSpawn; spawn++)
                {
                    // Budget per spawn pass: the inner loop runs 19 iterations, each waiting for
                    // the end of a frame.
                    int attempts = 20;
                    do
                    {
                        // Candidates are not drawn every iteration: stepLength grows after every
                        // second candidate, so across the 19 iterations candidates come on
                        // iterations 1, 2, 4, 6, 9, 12 and 16, seven in all.
                        int step       = 1;
                        int stepLength = 1;
                        int turn       = 0;
                        // Shares the attempts budget with the enclosing do loop. An accepted
                        // candidate moves the system there; with none, it stays where it was placed.
                        for (attempts -= 1; attempts > 0; attempts--)
                        {
                            if (step++ >= stepLength)
                            {
                                step = 1;
                                if (++turn == 2)
                                {
                                    turn = 0;
                                    stepLength++;
                                }
                                
                                // Both draws get a random sign on top of the range's own sign, and
                                // the result is scaled by UIScale and added to the planet's
                                // position.
                                Vector2 offset = new Vector2(spawnNoiseDistance.GetRandomValue(), spawnNoiseDistance.GetRandomValue())
                                    * new Vector2(UnityEngine.Random.Range(0, 1f) > 0.5f ? -1 : 1, UnityEngine.Random.Range(0, 1f) > 0.5f ? -1 : 1);
                                position = new Vector2(
                                    planetPosition.x + offset.x * UIScale,
                                    planetPosition.y + offset.y * UIScale 
                                );

                                // A candidate is rejected when the system's rect no longer
                                // overlaps galaxyRoot, touches the static borders, overlaps one of
                                // its own planets or overlaps an already placed system.
                                if (!rectTransform.overlaps(galaxyRoot, allowInverse: true)
                                    || rectTransform.overlaps(staticBordersRect)
                                    || rectTransform.GetComponentInChildrenExclude<Transform>(Array.Empty<Transform>()) 
                                    || activePlanets.Any(other => other.GetComponent<RectTransform>().overlaps(rectTransform))
                                    || activePlanetSystems.Any(other => other.GetComponent<RectTransform>().overlaps(rectTransform)))
                                    continue;
                                
                                rectTransform.SetAPivot(position);
                                activePlanets = system.Load();
                                planet = activePlanets.GetRandomElement();
                                planet.gameObject.SetActive(true);
                                    
                                // A narrower jitter than the first placement: r runs from -20 to
                                // 19, so with UIScale 1 the scale stays between 0.8 and 1.19.
                                float coef = 1f + UIScale * UnityEngine.Random.Range(-20, 20) / 100f;
                                planet.skew = new Vector2(2.5f, -5f);
                    
                                planet.instantiateRotationMarker().localScale = new Vector3(coef, coef, coef);
                            }
                            yield return new WaitForEndOfFrame();
                        }
                        // The area grows by 5 per axis after each attempt budget.
                        galaxyArea.width  += 5;
                        galaxyArea.height += 5;
                    } while (planet == null);
                }
                
                activePlanetSystems.Add(system);
            }
            
            // The target comes from a random placed system, not necessarily the last one placed.
            Planet targetPlanet = activePlanetSystems.GetRandomElement().GetRandomPlanet();
            planetToFind = targetPlanet;
            // The signal's waves are set for the planet to find.
            SetupSinWaves();
            
            // The galaxy becomes visible one frame after the waves are set; only then does
            // UpdateProgress start reacting.
            yield return new WaitForEndOfFrame();
            galaxyRoot.gameObject.SetActive(true);
            
            audioComponentWrong.Play();
            audioComponentGoal.Play();
            
            StopGenerateLevelCoroutine();
        }


        /// <summary>
        /// The coroutines stop first so neither can reactivate anything after teardown. Hiding
        /// galaxyRoot also stops UpdateProgress, and the offset returns to the centre for the next
        /// level.
        /// </summary>
        private void StopLevel()
        {
            StopGenerateLevelCoroutine();
            StopGoalCoroutine();
            
            galaxyRoot.gameObject.SetActive(false);
            // The last level's systems are hidden again, free for the next.
            if (activePlanetSystems != null)
                foreach (ScanForAliens_IO_PlanetsSystem system in activePlanetSystems)
                    system.gameObject.SetActive(false);
            
            galaxyRoot.anchoredPosition = Vector2.zero;

            OnGoalExit();
            
            audioComponentWrong.Stop();
            audioComponentGoal.Stop();
        }

        /// <summary>
        /// Progress is computed before this frame's movement is applied, so the gauge and audio
        /// react to last frame's view position.
        /// </summary>
        private void Update()
        {
            ComputeInputs();
            UpdateProgress();
			
            Vector3 movement = ApplyInputs();
            // Movement is added to the world position in units per frame, not scaled by frame
            // time.
            galaxyRoot.position += movement;

            if (movement != Vector3.zero)
				galaxyRoot.anchoredPosition = ClampPositionToGalaxy(galaxyRoot.anchoredPosition);
        }

        /// <summary>
        /// ComputeInputs can therefore run several times per frame; ApplyInputs uses whatever the
        /// latest call stored.
        /// </summary>
        private void FixedUpdate()
        {
            ComputeInputs();
        }

        /// <summary>
        /// Once the level is shown, the scan's progress (how near the view is to the planet to
        /// find) drives the gauge, the sine waves and the signal's sound.
        /// </summary>
        private void UpdateProgress()
        {
            if (planetToFind == null || !galaxyRoot.gameObject.activeSelf)
                return;

            float progress = GetProgress(out isOnGoal);
            SetGauge(progress, isOnGoal);
            SetAudio(progress, isOnGoal);
        }

        /// <summary>
        /// The planet decides being on goal from the dynamic wave's position, which SetSinWaves
        /// moves from progress, so progress feeds back into the goal test on the next frame.
        /// Entering the goal silences the signal and starts the timer; leaving it stops the timer.
        /// The distance is measured to the offset that centres the target: a target at (100, 50)
        /// with UIScale 1 gives a goal offset of (-100, -50), 111.8 away from the centre; with
        /// maxDistancePossible 500 that is a fraction of 0.224.
        /// </summary>
        private float GetProgress(out bool _isOnGoal)
        {
            bool __isOnGoal = planetToFind.IsOnThisGoal(sinWaveDynamic.anchoredPosition);
            _isOnGoal = __isOnGoal;

            if (__isOnGoal && goalCoroutine == null)
            {
                audioComponentWrong.Stop();
                audioComponentWrong.volume = 0;
                StopGoalCoroutine();
                
                OnGoalEnter();
                goalCoroutine = StartCoroutine(C_GoalCoroutine());
            }

            if (!__isOnGoal && goalCoroutine != null)
            {
                OnGoalExit();
                StopGoalCoroutine();
            }


            float distToGoal = __isOnGoal 
                ? 0
                : Vector2.Distance(galaxyRoot.anchoredPosition, Vector2.zero - planetToFind.anchoredPosition * UIScale);
            float percentageDist = distToGoal / maxDistancePossible;

            return 1f - Mathf.Clamp01(gaugeProgressByDistance.Evaluate(percentageDist));
        }

        /// <summary>
        /// Keys cover both ZQSD and WASD layouts plus arrows; up takes priority over down and left
        /// over right when both are held.
        /// </summary>
        private void ComputeInputs()
        {
            float horizontalInput = 0f, verticalInput = 0f;

            if (IsKeyPressed(KeyCode.Z) || IsKeyPressed(KeyCode.W) || IsKeyPressed(KeyCode.UpArrow))
                verticalInput = 1f;
            else if (IsKeyPressed(KeyCode.S) || IsKeyPressed(KeyCode.DownArrow))
                verticalInput = -1f;

            if (IsKeyPressed(KeyCode.Q) || IsKeyPressed(KeyCode.A) || IsKeyPressed(KeyCode.LeftArrow))
                horizontalInput = -1f;
            else if (IsKeyPressed(KeyCode.D) || IsKeyPressed(KeyCode.RightArrow))
                horizontalInput = 1f;
            
            Vector2 stickValue = leftStickAction.ReadValue<Vector2>();

            // Any non-zero stick reading switches to gamepad mode. From then on, the stick's value
            // replaces the keyboard axes.
            if (Mathf.Abs(stickValue.x) > 0 || Mathf.Abs(stickValue.y) > 0)
            {
                this.stickValue = stickValue;
                lastControllerUsed = EControllerType.Gamepad;
            }

            if (lastControllerUsed == EControllerType.Gamepad)
            {
                // The stick as it is now (at rest, the view stops).
                this.stickValue = stickValue;
                horizontalInput = this.stickValue.x;
                verticalInput   = this.stickValue.y;
            }
            else
            {
                this.stickValue = new Vector2(horizontalInput, verticalInput);
            }
            
            // The pointer over the panel restores a visible, unlocked cursor.
            bool mouseHover = mainFrame.MouseOverRecursive();
            
            if (mouseHover && !Cursor.visible)
            {
                Cursor.visible = true;
                Cursor.lockState = CursorLockMode.None;
            }
            
            if (reticle.gameObject.activeSelf != mouseHover)
                reticle.gameObject.SetActive(mouseHover);
            
            // In mouse mode and within 1.25 × dstToValidGoal of the centre, the local axes are
            // zeroed inside the deadzone, or otherwise replaced by the world vector from
            // galaxyRoot to mainFrame.
            float __dstToZero = Vector2.Distance(galaxyRoot.anchoredPosition, Vector2.zero);            
            if (__dstToZero < dstToValidGoal * 1.25f && lastControllerUsed == EControllerType.Mouse)
            {
                if (Vector2.Distance(galaxyRoot.position, mainFrame.position) < deadzoneRangeMin)
                {
                    horizontalInput = 0;
                    verticalInput   = 0;
                }
                else
                {
                    Vector2 __movement = mainFrame.position - galaxyRoot.position;
                    horizontalInput = __movement.x;
                    verticalInput   = __movement.y;
                }
            }
        }

        /// <summary>
        /// Gamepad mode moves by the stick times cameraMaxSpeed × UIScale: a stick of (0.5, 0) with
        /// cameraMaxSpeed 10 and UIScale 0.8 gives (4, 0, 0) per frame. In mouse mode the result is
        /// the mouse vector, which is non-zero only within 1.25 × dstToValidGoal of the centre
        /// while the pointer is off the frame; it is then Input_Back's axes times cameraSpeed.
        /// </summary>
        private Vector3 ApplyInputs()
        {
            Vector3 movementInputController = new Vector3(stickValue.x, stickValue.y, 0f) * (cameraMaxSpeed * UIScale);
            
            bool __mouseHover = mainFrame.MouseOverRecursive();

            float __dstToZero = Vector2.Distance(galaxyRoot.anchoredPosition, Vector2.zero);
            Vector2 movementInputMouse =  __dstToZero < dstToValidGoal * 1.25f
                ? lastControllerUsed == EControllerType.Mouse 
                    ? __mouseHover 
                        ? Vector2.zero
                        : new Vector2(
                                Input_Back.MovementInputHorizontal(),
                                Input_Back.MovementInputVertical()
                            ) * cameraSpeed
                    : Vector2.zero
                : Vector2.zero;
            
            Vector3 movementInput = lastControllerUsed == EControllerType.Mouse
                ? (Vector3)movementInputMouse
                : movementInputController;
            
            return movementInput;
        }

        #region Gauge
        
        /// <summary>The gauge starts empty: every segment off.</summary>
        private void SetupGauge()
        {
            foreach (GameObject segment in gauge)
                segment.SetActive(false);
        }

        /// <summary>
        /// The gauge is shown through the sine waves; the progress value is passed on unchanged.
        /// </summary>
        private void SetGauge(float _progress, bool _complete)
        {
            SetSinWaves(_progress);
        }

        #endregion
        #region Sin waves
        /// <summary>
        /// The goal wave sits at the target's anchored position, and the dynamic wave starts at the
        /// same height, randomly left or right of it. Example: a goal wave 240 wide in mainFrame
        /// space sets dstToValidGoal to 120, so mouse steering applies within 150 of the centre.
        /// </summary>
        private void SetupSinWaves()
        {
            Vector2 __goalPos = planetToFind.anchoredPosition;
            
            Vector2 startSinWavePos = new Vector2(
                __goalPos.x + xSinWaveShift.GetRandomValue() * UIScale * (UnityEngine.Random.Range(0, 1f) > 0.5f ? -1 : 1),
                __goalPos.y
            );
            
            sinWaveGoal.SetAPivot(__goalPos);
            sinWaveDynamic.SetAPivot(startSinWavePos);

            startXSinWave    = xSinWaveShift.GetRandomValue() * resolutionScale;
            startSizeSinWave = sizeSinWaveShift.GetRandomValue() * UIScale;

            dstToValidGoal = RectTransformUtility
                .CalculateRelativeRectTransformBounds(mainFrame, sinWaveGoal)
                .extents.x;
        }

        /// <summary>
        /// Example: startXSinWave 150, startSizeSinWave 2 and a factor of 0.5 put the wave 75 right
        /// of the goal at x scale 1.5. The first call replaces the start position set by
        /// SetupSinWaves.
        /// </summary>
        private void SetSinWaves(float _progress)
        {
            Vector3 goalPos = sinWaveGoal.anchoredPosition;

            // Progress 0 keeps the dynamic wave its start shift off the goal wave and its start size;
            // 1 brings it onto the goal wave at full size 1.
            float percentageDist = Mathf.Clamp01(sinWaveProgressByDistance.Evaluate(_progress));
            
            // The wave only slides horizontally, at the goal wave's height.
            sinWaveDynamic.anchoredPosition = new Vector2(
                goalPos.x + Mathf.Lerp(startXSinWave, 0f, percentageDist),
                goalPos.y
            );
            sinWaveDynamic.transform.localScale = new Vector3(Mathf.Lerp(startSizeSinWave, 1f, percentageDist), 1f, 1f);
        }
        #endregion
        #region Audio

        private void SetupAudio()
        {
        }

        /// <summary>
        /// Off goal the signal is disabled and nothing else changes. On goal with the completion
        /// flag, it is stopped and reset to volume 0 and pitch 1. Otherwise the volume is the
        /// clamped fadeAudioCurve value times audiosVolume (a curve value of 0.6 with audiosVolume
        /// 0.8 gives 0.48), and the pitch follows pitchWrongAudioCurve.
        /// </summary>
        private void SetAudio(float _progress, bool _complete)
        {
            if (audioComponentWrong.enabled != isOnGoal)
                audioComponentWrong.enabled = isOnGoal;
            
            if (!isOnGoal)
                return;

            if (_complete)
            {
                audioComponentWrong.Stop();
                audioComponentWrong.volume = 0;
                audioComponentWrong.pitch = 1f;
            }
            else
            {
                audioComponentWrong.volume = Mathf.Clamp01(fadeAudioCurve.Evaluate(_progress)) * audiosVolume;
                
                float stepPitch = pitchWrongAudioCurve.Evaluate(_progress);

                audioComponentWrong.pitch = stepPitch;
            }
        }
        
        #endregion
        #region Goal cases
        
        /// <summary>
        /// Lets the target planet react to the wave reaching its goal.
        /// </summary>
        private void OnGoalEnter()
        {
            planetToFind.OnSetToGoal();
            Debug.Log("GOAL");
        }

        /// <summary>
        /// Also called by StopLevel, so tearing down a level cancels a running goal timer.
        /// </summary>
        private void OnGoalExit()
        {
            StopGoalCoroutine();
        }
        
        #endregion
        #region Goal coroutine

        /// <summary>
        /// Nulling the handle is what lets GetProgress start a new timer on the next goal entry.
        /// </summary>
        private void StopGoalCoroutine()
        {
            if (goalCoroutine != null)
            {
                StopCoroutine(goalCoroutine);
                goalCoroutine = null;
            }
        }
        
        /// <summary>
        /// Completes only if the wave stays on the goal for the full duration; leaving earlier
        /// makes GetProgress stop this coroutine. On completion the target's renderer and facility
        /// are hidden and the goal sound plays.
        /// </summary>
        private IEnumerator C_GoalCoroutine()
        {
            yield return new WaitForSeconds(durationToValidGoal);
            
            StopCoroutine(planetToFind.C_ReleaseGlobe());
            planetToFind.renderer.enabled = false;
            planetToFind.facility.SetActive(false);
            
            audioComponentWrong.Stop();
            audioComponentGoal.Play();

            // The aliens are found: the task completes and the panel closes.
            CompleteTask();
        }
        #endregion
        
        public void OnGamepadConnected()
        {
        }

        public void OnGamepadDisconnect(){}
        
        public void OnGamepadSelect(int index, GamepadHelper item){}

        /// <summary>
        /// Unity calls this when the rect's dimensions change; it reruns the gauge reset and border
        /// scaling so they match the new size.
        /// </summary>
        private void OnRectTransformDimensionsChange()
        {
            SetupGauge();
            SetupGameBorders();
        }
        
        /// <summary>
        /// The borders are scaled by the larger of the area-to-borders ratios, never below 1.
        /// Example: area 2400 × 1000 against borders 1600 × 900 gives factors 1.5 and 1.11, so both
        /// axes scale by 1.5. The visual and the static rect get the same factor and keep their z
        /// scale.
        /// </summary>
        private void SetupGameBorders()
        {
            float factorX = galaxyArea.width / staticBordersRect.sizeDelta.x;
            float factorY = galaxyArea.height / staticBordersRect.sizeDelta.y;
            float biggestFactor = Mathf.Max(1f, Mathf.Max(factorX, factorY));
            
            bordersRectVisual.transform.localScale = new Vector3(
                biggestFactor,
                biggestFactor,
                bordersRectVisual.transform.localScale.z);
            staticBordersRect.transform.localScale = new Vector3(
                biggestFactor,
                biggestFactor,
                staticBordersRect.transform.localScale.z);
            
            galaxyRoot.anchoredPosition = ClampPositionToGalaxy(galaxyRoot.anchoredPosition);
        }

        private Vector3 ClampBorderLimit(Vector3 _pos)
        {
            Vector3 __velocity = Vector3.zero;
            
            Vector3[] borderDimensions = new Vector3[]
            {
                staticBordersRect.position + new Vector3(staticBordersRect.rect.xMin, 0f, 0f),
                staticBordersRect.position + new Vector3(staticBordersRect.rect.xMax, 0f, 0f),
                staticBordersRect.position + new Vector3(0f, staticBordersRect.rect.yMin, 0f),
                staticBordersRect.position + new Vector3(0f, staticBordersRect.rect.yMax, 0f)
            };

            for (int _i = borderDimensions.Length; --_i >= 0;)
            {
                Vector3       __dim       = borderDimensions[_i];
                Vector3       __targetPos = galaxyRoot.position + _pos + __dim;
                Rect          __rectMain  = mainFrame.rect;
                
                bool __isOutside = (_i == 0 && __targetPos.x < __rectMain.xMin) || (_i == 1 && __targetPos.x > __rectMain.xMax) || (_i == 2 && __targetPos.y < __rectMain.yMin) || (_i == 3 && __targetPos.y > __rectMain.yMax);
                
                if (!__isOutside)
                    continue;

                Vector3 __proposedPosDiff  = __dim - __targetPos;
                float   __distBorderCamera = 1f - Mathf.Clamp01(Mathf.Max(Mathf.Abs(__proposedPosDiff.x), Mathf.Abs(__proposedPosDiff.y)));
                Vector3    __unitDirToCenter = (((_i != 0 && _i != 3) ? -1 : 0) + ((_i != 1 && _i != 2) ? 1 : 0)) * (new Vector3(__proposedPosDiff.x, __proposedPosDiff.y, 0)).normalized;
                    
                __velocity += __unitDirToCenter * cameraMaxSpeed * __distBorderCamera;
            }

            return __velocity;
        }

        private Vector3 ClampPositionToGalaxy(in Vector3 _position)
        {
            Vector2 __worldPosition = _position;
            return __worldPosition;
        }
    }

    public partial class ScanForAliens_IO_PlanetsSystem : MonoBehaviour
	{
		[Header("Pools")]
		[SerializeField] private RectTransform root;
		[SerializeField] private Planet[] planetsPool;
		/// <summary>
		/// Orbits are picked from here in shuffled order, so one load never uses the same orbit
		/// twice.
		/// </summary>
		[SerializeField] private Orbit[] systemOrbits;
		[SerializeField] private RectTransform[] standaloneAnchors;
		
		[Header("Tweaks")]
		[SerializeField] private Box systemArea;
		/// <summary>
		/// Orbits are scaled by a random factor in 1 ± this value.
		/// </summary>
		[SerializeField] private float planetSizeCoeff;
		/// <summary>
		/// Every configuration yields one planet per placement, in shuffled order.
		/// </summary>
		[SerializeField] private PlanetConfiguration[] planetsConfig;
		[SerializeField] private bool loadAtLeastOnePlanetOnEachOrbit = true;
		[SerializeField, MinMaxRange(0, 5)] private MinMaxRangeInt orbitsCount;
		[SerializeField, MinMaxRange(0, 6)] private MinMaxRangeInt planetsCountPerOrbit;
		
		[SerializeField, MinMaxRange(0, 10)] private MinMaxRangeInt standalonePlanetsCount;
		[SerializeField, MinMaxRange(-200, 200)] private MinMaxRange spawnStandaloneNoiseDistance;

		private List<Orbit> activeOrbits;
		private List<Planet> activePlanets;

		/// <summary>
		/// Orbits are loaded before the planets because orbital placement reads activeOrbits.
		/// </summary>
		public List<Planet> Load()
		{
			if (activePlanets.IsNot(out List<Planet> __planets))
				__planets = new List<Planet>();
			
			LoadOrbits();
			LoadOrbitalPlanets(__planets);
			LoadStandalonePlanets(__planets);

			return __planets;
		}

		private void LoadOrbits()
		{
			activeOrbits = new List<Orbit>();
			var orbitIndices = Enumerable.Range(0, systemOrbits.Length).ToArray().ReturnShuffle();
			for (var i = 0; i < orbitsCount.GetRandomValue(); i++)
			{
				Orbit orbit   = systemOrbits[orbitIndices[i]];
				// Example: coefficient 0.2 and a draw of 0.1 give a factor of 1.1; a unit scale
				// becomes 1.35, and sizeDelta is multiplied by 1.1.
				float sizeFactor = 1f + UnityEngine.Random.Range(-planetSizeCoeff, planetSizeCoeff);
				Vector3 scale = orbit.transform.localScale;
				orbit.transform.localScale = new Vector3(scale.x * sizeFactor + 0.25f, scale.y * sizeFactor + 0.25f, scale.z);

				RectTransform orbitRect = orbit.GetComponent<RectTransform>();
				orbitRect.sizeDelta = new Vector2(orbitRect.sizeDelta.x * sizeFactor, orbitRect.sizeDelta.y * sizeFactor);
				
				int angle = UnityEngine.Random.Range(0, 360);
				orbit.transform.rotation = Quaternion.Euler(0f, 0f, angle);
				// The orbit's position p is rotated by the same angle and p minus the rotated p
				// becomes its local position: p = (100, 0) at 90 degrees rotates to (0, 100),
				// giving (100, -100).
				Vector2 position = new(orbit.transform.position.x, orbit.transform.position.y);
				Vector2 rotatedPosition = Quaternion.Euler(0.0f, 0.0f, angle) * position;
				position.x -= rotatedPosition.x;
				position.y -= rotatedPosition.y;
				orbit.transform.localPosition = position;
				
				activeOrbits.Add(orbit);
			}
		}

		/// <summary>
		/// Both lists are cleared first; with no active orbit nothing is placed. Each planet index
		/// searches for a position by up to 20 attempts, then instantiates one inactive planet per
		/// configuration there.
		/// </summary>
		private void LoadOrbitalPlanets(List<Planet> _currentPool)
		{
			if (_currentPool == null) 
				return;
			
			if (this.activePlanets.IsNotNull())
			{
				this.activePlanets.Clear();
			}
			
			_currentPool.Clear();
			
			if (activeOrbits.Count < 1)
				return;
			
			PlanetConfiguration[] __planetsConfig = planetsConfig.ReturnShuffle();

			int __nPlanets = planetsCountPerOrbit.GetRandomValue();
			// A random index is mapped through this shuffle to choose the orbit.
			int[] __positions = Enumerable.Range(0, activeOrbits.Count).ToArray().ReturnShuffle();
			
			"".Log(LogType.Level);

			for (var planetIndex = 0; planetIndex < __nPlanets; planetIndex++)
			{
				Vector2 position = Vector2.zero;
				bool isBlocked = false;
				var attemptsLeft = 20;
				do
				{
					int orbitIndex = UnityEngine.Random.Range(0, activeOrbits.Count);
					
					int orbitPosition = __positions[orbitIndex];
					Transform t = activeOrbits[orbitPosition].transform;
					Vector2 orbitPos = t.position;
	
					// 1 pass when the drawn noise is under 10% of systemArea's width, otherwise 2.
					int nSpawn = spawnStandaloneNoiseDistance.GetRandomValue() < systemArea.width * 0.1f ? 1 : 2;

					for (int spawn = 0; spawn < nSpawn; spawn++)
					{
						bool isFree;
						int tries = 0;
						do
						{
							// At most 10 candidates per pass; a candidate is free when no active
							// planet's rect overlaps it.
							if (tries++ == 10)
							{
								isFree = false;
								break;
							}
							Vector3 noise = new(spawnStandaloneNoiseDistance.GetRandomValue(),
								spawnStandaloneNoiseDistance.GetRandomValue(), 0);
							Vector3 candidate = new(
								orbitPos.x + noise.x,
								orbitPos.y + noise.y,
								0
							);
							isFree = true;
							foreach (Planet activePlanet in activePlanets.ToArray())
							{
								if (!activePlanet.GetComponent<RectTransform>().overlaps(candidate)) continue;
								isFree = false;
								break;
							}
						} while (!isFree);

						isBlocked = true;
						if (!isFree) break;
					}

					// A blocked attempt draws a new position from systemArea, rotated by the
					// orbit's rotation, added to the orbit's position and clamped to the system.
					if (isBlocked)
					{
						Vector2 offset = t.rotation * systemArea.GetRandomPosition();
						position = new Vector2(orbitPos.x + offset.x, orbitPos.y + offset.y);
						position = ClampPositionToSystem(position);
					}
					attemptsLeft--;
				} while (isBlocked && attemptsLeft > 0);

				// Running out of attempts ends the loop for all remaining planet indices, not just
				// this one.
				if (attemptsLeft == 0)
					break;
				
				Planet planet = null;

				for (var configIndex = __planetsConfig.Length; --configIndex >= 0;)
				{
					PlanetConfiguration _config = __planetsConfig[configIndex];
					RectTransform    planetRoot  = _config.instantiate(root.transform);
					// (inactive ones counted: the galaxy stays hidden while the level is built)
					RectTransform    planetRect = planetRoot.GetComponentInChildren<RectTransform>(true);
					
					int          hour          = UnityEngine.Random.Range(0, 24);
					float        animationSpeed       = _config.GetAnimationSpeed();

					planetRect.anchoredPosition = position;
					
					planet = planetRoot.GetComponentInChildren<Planet>(true);
					// Kept inactive; the galaxy coroutine activates the one it picks.
					planet.gameObject.SetActive(false);
					planet.SetupCardinalTasksPopup(_config.GetHumanReadable(), _config.GetFormatedName());
					planet.Init(
						0f,
						(uint)hour,
						0.01f,
						0.0097f,
						animationSpeed,
						_config.GetBackgroundColor());
					
					_currentPool.Add(planet);
				}
			}
		}

		/// <summary>
		/// Each remaining count yields one planet per configuration, so 2 standalone planets with 3
		/// configurations make 6, each needing an anchor. Anchors are redrawn until
		/// GetComponentInChildren finds no Planet under the picked one, and each anchor picked is
		/// activated.
		/// </summary>
		private void LoadStandalonePlanets(List<Planet> _currentPool)
		{
			if (_currentPool == null)
				return;
			
			_currentPool.Clear();

			int __nStandalonePlanets = standalonePlanetsCount.GetRandomValue();
			if (__nStandalonePlanets > 0)
			{
				Planet standalonePlanet = null;

				PlanetConfiguration[] __planetsConfig = planetsConfig.ReturnShuffle();
				for (var remaining = __nStandalonePlanets; --remaining >= 0;)
					for (int configIndex = __planetsConfig.Length; --configIndex >= 0;)
					{
						PlanetConfiguration config = __planetsConfig[configIndex];
						RectTransform anchor;
						do
						{
							anchor = standaloneAnchors[UnityEngine.Random.Range(0, standaloneAnchors.Length)];
							if (!anchor.gameObject.activeSelf)
								anchor.gameObject.SetActive(true);
						} while (anchor.GetComponentInChildren<Planet>() != null);

						int          hour       = UnityEngine.Random.Range(0, 24);
						float        animationSpeed    = config.GetAnimationSpeed();
						
						RectTransform planetRoot = config.instantiate(anchor.transform, remaining == 0);
						// After parenting, the planet's child rect is centred on the anchor and
						// its root's z is set to 0.
						planetRoot.transform.parent = anchor;
						// (inactive ones counted: the galaxy stays hidden while the level is built)
						RectTransform childRect = planetRoot.GetComponentInChildren<RectTransform>(true);
						childRect.anchoredPosition = Vector2.zero;
						planetRoot.position = new Vector3(planetRoot.position.x, planetRoot.position.y, 0);

						standalonePlanet = planetRoot.GetComponentInChildren<Planet>(true);
						standalonePlanet.gameObject.SetActive(false);
						standalonePlanet.SetupCardinalTasksPopup(config.GetHumanReadable(), config.GetFormatedName());
						standalonePlanet.Init(
							0f,
							(uint)hour,
							0.01f,
							0.0097f,
							animationSpeed,
						config.GetBackgroundColor());
						
						_currentPool.Add(standalonePlanet);
					}
			}
		}

		/// <summary>
		/// Iterates a copy because planets are removed from activePlanets during the loop. Only
		/// planets whose grandparent is named StandalonePlanet have that root destroyed; orbits
		/// return to no rotation and unit scale.
		/// </summary>
		public void Unload()
		{
			if (activePlanets.IsNotNull())
			{
				foreach (Planet planet in activePlanets.ToList())
				{
					if (planet.IsNull())
						continue;
					if (planet.transform.parent.parent.name == "StandalonePlanet")
						planet.transform.parent.parent.Destroy();
					
					activePlanets.Remove(planet);
				}
			}

			if (activeOrbits.IsNotNull())
			{
				foreach (Orbit orbit in activeOrbits)
				{
					orbit.transform.rotation = Quaternion.Euler(0f, 0f, 0);
					orbit.transform.localScale = Vector3.one;
				}
			}
		}

		/// <summary>
		/// Example: systemArea at x 0 and 400 wide clamps x to -200..200, so 260 becomes 200; z is
		/// always set to 0.
		/// </summary>
		private Vector3 ClampPositionToSystem(in Vector3 _position)
		{
			Vector3 __worldPosition = _position;
			__worldPosition = new Vector3(
				Mathf.Clamp(_position.x, systemArea.x - systemArea.width  * 0.5f, systemArea.x + systemArea.width  * 0.5f),
				Mathf.Clamp(_position.y, systemArea.y - systemArea.height * 0.5f, systemArea.y + systemArea.height * 0.5f),
				0
			);
			return __worldPosition;
		}
		
		private void OnDrawGizmos()
		{
		}
	}
}
