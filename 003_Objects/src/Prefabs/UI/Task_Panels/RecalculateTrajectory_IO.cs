using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Planets are dragged onto the position of _planets[0], and each placed planet then follows
    /// its outline every frame.
    /// </summary>
    public class RecalculateTrajectory_IO : TaskPanel, GamepadCursor.IGamepadCursor
    {
        private const float PULSE_TIME = 0.4f;

        [SerializeField] private GameObject[] _planets;
        [SerializeField] private GameObject[] _outlines;
        [SerializeField] private AudioClip[] sfx;

        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private GameObject glow;
        [SerializeField] private GamepadCursor gamepadCursor;

        private CanvasGroup glowImage;

        private float[] _planetSizes;
        private int[] _selectedPlanetIndices;
        private readonly HashSet<GameObject> _solvedPlanets = new HashSet<GameObject>();
        
        // Use GameObject as key when associating planets with outlines
        private readonly Dictionary<GameObject, GameObject> _planetToOutlineMap = new Dictionary<GameObject, GameObject>();
        
        // Keep track of the outline transforms
        private RectTransform[] _outlineImages;

        private float posX;
        private float posY;
        private bool draggingPlanet;
        private RectTransform dragItemRct;
        private GameObject activeTarget;
        private GameObject activePlanet;
        private Vector2[] homePos;
        private int placementCounter;
        private float progress;

        protected override void Awake()
        {
            base.Awake();

            _planetSizes = new float[_planets.Length];
            for (int i = 0; i < _planets.Length; i++)
            {
                RectTransform transform = _planets[i].GetComponent<RectTransform>();
                // The size is in world units because of lossyScale, and it is compared against
                // world-space distances later.
                float size = transform.rect.width * transform.lossyScale.x;
                _planetSizes[i] = size;
            }
            
            // Initialize outline Transform references array
            _outlineImages = new RectTransform[_outlines.Length];
            
            for (int i = 0; i < _outlines.Length; i++)
            {
                _outlineImages[i] = _outlines[i].GetComponent<RectTransform>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            // Home positions are saved before the length check, so they exist even when setup
            // stops early.
            homePos = new Vector2[_planets.Length];
            
            for (int i = 0; i < _planets.Length; i++)
            {
                RectTransform rct = _planets[i].GetComponentInChildren<RectTransform>();
                homePos[i] = rct.anchoredPosition;
            }
            
            // Ensure arrays have same length
            if (_planets.Length != _outlines.Length)
            {
                Debug.LogError("Planets and outlines arrays must have the same length!");
                return;
            }
            
            if (_gameManager.IsGamepadConnected)
            {
                gamepadCursor.SetCanvasAndPanel(canvas, mainFrame);
            }
            
            // RandomAmount must not exceed _planets.Length, or the uniqueness loop never finds a
            // free index and never ends.
            _selectedPlanetIndices = new int[TaskManager.Instance.RandomAmount];
            
            // Select random indices and ensure unique ones
            for (int i = 0; i < _selectedPlanetIndices.Length; i++)
            {
                int randomIndex;
                bool isUnique;
                
                // Keep looking until we find a unique random index
                do
                {
                    randomIndex = Random.Range(0, _planets.Length);
                    isUnique = true;
                    
                    // Check if this index is already used
                    for (int j = 0; j < i; j++)
                    {
                        if (_selectedPlanetIndices[j] == randomIndex)
                        {
                            isUnique = false;
                            break;
                        }
                    }
                } while (!isUnique);
                
                _selectedPlanetIndices[i] = randomIndex;
                
                var planet = _planets[randomIndex];
                planet.SetActive(true);
                
                // progress is the same for every planet, so it could be read once, but each planet
                // is rotated by it.
                progress = TaskManager.Instance.GetTaskProgressNormalized(_taskType);
                planet.GetComponentInChildren<AlwaysLookingAtPlayer>().Rotate(progress);
                
                // Associate this planet directly with its corresponding outline
                _planetToOutlineMap[planet] = _outlines[randomIndex];
            }
            // The selected planets are placed in array order.
            System.Array.Sort(_selectedPlanetIndices);
            
            IronSourceManager.Instance.MinigameAdSpawner.Init();
        }

        private void OnDisable()
        {
            // A planet still being dragged when the panel is disabled is released through the
            // normal drop check, so it snaps home or counts as solved.
            if (dragItemRct != null)
            {
                ReleasePlanet(dragItemRct.gameObject);
            }
        }

        private void Update()
        {
            // Convert World Position of asteroid (magenta dot) to local coordinates inside the task panel
            Vector3 asteroidPos = new Vector3(_planets[0].transform.position.x, 
                _planets[0].transform.position.y, 0);
            // The drop target is always the current position of _planets[0], converted into the
            // canvas's local space.
            var targetMiddle = canvas.transform.InverseTransformPoint(asteroidPos);

            if (draggingPlanet)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform,
                    Input.mousePosition, null, out var pointerLocal);
                var mouseDrag = ClampedDrag(pointerLocal);
                dragItemRct.anchoredPosition = mouseDrag;

                // Check distance between selected planet and effect target
                var distance = Vector2.Distance(
                    dragItemRct.position, 
                    targetMiddle);
                
                // Get the correct planet size based on selected planet index
                float planetSize = _planetSizes[_selectedPlanetIndices[placementCounter]];

                // Inside half the planet's width the dragged planet snaps to the target and the
                // drag sound stops, and outside it the sound plays unless the trajectory message
                // is showing.
                if (distance <= planetSize / 2f)
                {
                    
                    var planetTransform = dragItemRct.GetComponentInChildren<RectTransform>();
                   
                    planetTransform.position = targetMiddle;
                    AudioManager.Instance.StopPlaying(sfx[0].name);
                }
                else
                {
                    if (!_gameManager.MessageManager.Message(MessageType.CalculatingTrajectory))
                    {
                        AudioManager.Instance.Play(sfx[0]);
                    }
                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                dragItemRct = null;
            }
            
            // Update all solved planets to match their outline positions
            foreach (var entry in _planetToOutlineMap)
            {
                GameObject nonSelectedPlanet = entry.Key;
                GameObject outlineObject = entry.Value;
                
                // Only update planets that are already solved
                if (_solvedPlanets.Contains(nonSelectedPlanet))
                {
                    // Solved planets are pinned to their outline every frame, so moving an outline
                    // also moves its planet.
                    nonSelectedPlanet.transform.position = outlineObject.transform.position;
                }
            }

            gamepadCursor.HandleGamepadCursor(RectTransformUtility.WorldToScreenPoint(null, asteroidPos));
            IronSourceManager.Instance.MinigameAdSpawner.UpdateUI();
        }

        private void FixedUpdate()
        {
            if (activeTarget == null) return;
        }

        private Vector2 ClampedDrag(Vector3 pos)
        {
            // The posX and posY terms cancel out, so the result is simply the input position.
            var value = new Vector2(posX, posY) + (new Vector2(pos.x, pos.y))
                            - new Vector2(posX, posY);

            var localWidth = canvas.pixelRect.width;
            var localHeight = canvas.pixelRect.height;

            float clampedX;
            float clampedY;

            if (draggingPlanet)
            {
                // Use the correct planet size based on the currently selected planet
                float currentPlanetSize = _planetSizes[_selectedPlanetIndices[placementCounter]];

                // The bounds are the canvas pixel size minus half the planet size divided by 1.7,
                // for example an 800-wide canvas with a 170 planet clamps x to ±350.
                clampedX = Mathf.Clamp(value.x, (-localWidth / 2) + currentPlanetSize / 2 / 1.7f, 
                    (localWidth / 2) - currentPlanetSize / 2 / 1.7f);
                clampedY = Mathf.Clamp(value.y, (-localHeight / 2) + currentPlanetSize / 2 / 1.7f, 
                    (localHeight / 2) - currentPlanetSize / 2 / 1.7f);
            }
            else
            {
                clampedX = value.x;
                clampedY = value.y;
            }

            return new Vector2(clampedX, clampedY);
        }

        public void PickUpPlanet(GameObject item)
        {
            if (_solvedPlanets.Contains(item)) return;

            // Only the selected planet at placementCounter can be picked up, and any other item, or one
            // already solved, is ignored.
            var selectedPlanet = _planets[_selectedPlanetIndices[placementCounter]];
            var rct = selectedPlanet.GetComponentInChildren<RectTransform>();

            if (item != selectedPlanet) return;

            for (int i = 0; i < _outlines.Length; i++)
            {
                var outlineObj = _outlines[i];
                var img = outlineObj.GetComponent<Image>();
                
                // Only the outline mapped to the held planet stays visible, and it turns green,
                // while all other outlines are hidden.
                if (outlineObj == _planetToOutlineMap[selectedPlanet])
                {
                    img.color = Color.green;
                    outlineObj.SetActive(true);
                }
                else
                {
                    outlineObj.SetActive(false);
                }
            }
            
            if (selectedPlanet.gameObject == item)
            {
                draggingPlanet = true;
                dragItemRct = rct;
            }
        }

        public void ReleasePlanet(GameObject item)
        {
            if (_solvedPlanets.Contains(item)) return;

            // Get the current planet size
            float currentPlanetSize = _planetSizes[_selectedPlanetIndices[placementCounter]];
            
            // Check if we're releasing the correct planet
            var selectedPlanet = _planets[_selectedPlanetIndices[placementCounter]];
            if (item != selectedPlanet) return;
            
            // Reset outline colors
            for (int i = 0; i < _outlines.Length; i++)
            {
                var img = _outlines[i].GetComponent<Image>();
                img.color = Color.white;
            }

            // Convert World Position of asteroid (magenta dot) to local coordinates inside the task panel
            Vector3 asteroidPos = new Vector3(_planets[0].transform.position.x, 
                _planets[0].transform.position.y, 0);
            var targetMiddle = canvas.transform.InverseTransformPoint(asteroidPos);

            draggingPlanet = false;

            var distance = Vector2.Distance(
                (Vector2)item.transform.position,
                targetMiddle);

            // Outside half the planet's size the planet goes back to its saved home anchor, and
            // within that range it is solved.
            if (distance > currentPlanetSize / 2f)
            {
                if (item.TryGetComponent(out RectTransform rct))
                {
                    rct.anchoredPosition = homePos[_selectedPlanetIndices[placementCounter]];
                }
                return;
            }
            
            ReleasePlanetSolved(item);
        }

        public void ReleasePlanetSolved(GameObject item)
        {
            // The duplicate and wrong-planet guards also apply here, because Update and the event
            // handlers can both reach this method.
            if (_solvedPlanets.Contains(item)) return;
            
            // Verify we're solving the correct planet
            var selectedPlanet = _planets[_selectedPlanetIndices[placementCounter]];
            if (item != selectedPlanet) return;

            // Keep track of solved planets
            _solvedPlanets.Add(item);

            AudioManager.Instance.Play(sfx[1]);

            draggingPlanet = false;

            // Hide the outline corresponding to the selected planet
            var selectedPlanetIndex = System.Array.IndexOf(_planets, selectedPlanet);
            _outlines[selectedPlanetIndex].SetActive(false);
            
            // Activate the next planet if we haven't solved all planets
            var nextPlanetIndex = placementCounter + 1;
            // Progress moves to the next selected planet by array index, showing that planet and its
            // outline, until RandomAmount planets are placed.
            if (nextPlanetIndex < _selectedPlanetIndices.Length)
            {
                _planets[_selectedPlanetIndices[nextPlanetIndex]].SetActive(true);
                placementCounter = nextPlanetIndex;
                _outlines[_selectedPlanetIndices[placementCounter]].SetActive(true);
            }
            else
            {
                // All planets have been solved, complete the task
                CompleteAndClose(1f);
            }
            
            // The item will be moved by its associated outline in the Update method
        }

        public void SetActiveTarget(GameObject target)
        {
            activeTarget = target;
        }

        public void ReleaseActiveTarget()
        {
            activeTarget = null;
        }

        /// <summary>The gamepad's cursor comes on (the closing disconnect puts it off).</summary>
        public void OnGamepadConnected()
        {
            gamepadCursor.enabled = true;
        }

        public void OnGamepadDisconnected(bool closingPanel)
        {
            if (closingPanel)
            {
                gamepadCursor.enabled = false;
                return;
            }

            // set canvas again since it gets overwritten by InputProcessing
            gamepadCursor.SetCanvasAndPanel(_gameManager.MiniGameHandler.ClosestTaskPanel.GetComponentInChildren<Canvas>(), 
                _gameManager.MiniGameHandler.ClosestTaskPanel.transform.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<RectTransform>(), false);
            gamepadCursor.HandleGamepadCursor();
        }
    }
}
