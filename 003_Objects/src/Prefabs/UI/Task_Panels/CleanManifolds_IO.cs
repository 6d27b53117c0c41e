/*
 * Runs a spray-to-clean panel with three dirt piles. Dragging the handle over a pile calls
 * SetActiveTarget, which moves the spray image there; Spray starts a timer in FixedUpdate that
 * fades every pile not yet at 0 from alpha 1 toward 0 as progress goes from 0 to 1 over 3 s, and
 * StopSpray halts it and checks whether all three piles are fully clear. While not spraying, the
 * timer runs back down but the alphas stay where they were. OnEnable stores the handle's start
 * position and resets the flags and alphas, and OnDisable puts the handle back there.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// This script handles all the drag and drop functionality for the cleaning manifolds task
    /// </summary>
    public class CleanManifolds_IO : Common.TaskPanel
    {
        [SerializeField] private GameObject bottle;
        [SerializeField] private GameObject handle;
        [SerializeField] private GameObject[] dirtPiles;
        [SerializeField] private GameObject[] targets;
        [SerializeField] private AudioClip[] sfx;
        
        /// <summary>
        /// Filled in Start in the same order as dirtPiles; FixedUpdate and CheckWinCondition use
        /// indexes 0, 1 and 2 only.
        /// </summary>
        private Image[] dirtPileImages;
        private Animator bottleAnim;

        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private Image spray;
        [SerializeField] private Sprite blank;
        [SerializeField] private GamepadCursor gamepadCursor;
        private float posX;
        private float posY;
        private RectTransform dragItemRct;
        private GameObject activeTarget;
        private bool[] gettingSprayed;
        private float[] dirtPileAlphas;   // alpha values of the 3 dirt piles
        /// <summary>
        /// Despite the name, this holds accumulated spray seconds: raised while spraying, lowered
        /// while not, and never below 0.
        /// </summary>
        private float startTime;          // for lerp()
        /// <summary>
        /// Seconds of continuous spraying needed for progress to reach 1.
        /// </summary>
        private float duration = 3f;        
        private float progress;
        private bool spraying;
        private bool skipFirstUpdate = false;
        
        void Start()
        {
            bottleAnim = bottle.GetComponent<Animator>();
            // The bottle animation stays off until the win in CheckWinCondition switches it on.
            bottleAnim.enabled = false;

            dirtPileImages = new Image[dirtPiles.Length];
            for (int i = 0; i < dirtPiles.Length; ++i)
            {
                dirtPileImages[i] = dirtPiles[i].GetComponent<Image>();
                if (dirtPileImages[i] == null)
                {
                    Debug.Log("Image is null");
                }
            }
        }
        
        protected override void OnEnable()
        {
            IntroModal.OpenModal(this);

            dragItemRct = handle.GetComponent<RectTransform>();
            // Saved so OnDisable can return the handle to where this opening found it.
            posX = dragItemRct.anchoredPosition.x;
            posY = dragItemRct.anchoredPosition.y;
            // Until a pile is hovered, Spray targets the first dirt pile.
            activeTarget = dirtPiles[0];

            // Both arrays are fixed at three entries to match the hard-coded indexes, so dirtPiles
            // needs at least three elements.
            gettingSprayed = new bool[3];
            gettingSprayed[0] = false;
            gettingSprayed[1] = false;
            gettingSprayed[2] = false;

            dirtPileAlphas = new float[3];
            dirtPileAlphas[0] = 1f;
            dirtPileAlphas[1] = 1f;
            dirtPileAlphas[2] = 1f;
            
            spraying = false;
        }

        private void OnDisable()
        {
            // The handle goes back to where the opening found it, and the panel's cursor goes.
            dragItemRct.anchoredPosition = new Vector2(posX, posY);
            GamepadCursor.Disable(this);
        }

        private void Update()
        {
            // Passes the handle's world position to the base class's gamepad cursor placement
            // every frame.
            SpawnGamepadCursorAt(dragItemRct.position);
        }

        private void FixedUpdate()
        {
            if (spraying)
            {
                // increment timer once per frame
                startTime += Time.fixedDeltaTime;

                // checking once more in case key is released already before running routine
                if (startTime <= duration)
                {
                    // e.g. 1.5 s of spraying gives progress 0.5, so each pile still above 0 gets
                    // alpha 0.5.
                    progress = startTime / duration;
                }
                else
                {
                    // Reaching the end clears spraying here, but the sprayed flags and the win
                    // check only happen in StopSpray.
                    progress = 1f;
                    spraying = false;
                }
                
                // A pile is only updated while its alpha is above 0; at progress 1 Lerp gives
                // exactly 0, after which the pile is never touched again, so a later shorter spray
                // cannot bring it back.
                if (dirtPileAlphas[0] > 0f)
                {
                    //  now gradually decreases the alpha values of other dirt piles 
                    dirtPileAlphas[0] = Mathf.Lerp(1f, 0f, progress);
                    Color leftColor = dirtPileImages[0].color;
                    leftColor.a = dirtPileAlphas[0];
                    dirtPileImages[0].color = leftColor;
                }

                if (dirtPileAlphas[1] > 0f)
                {
                    //  now gradually decreases the alpha values of other dirt piles 
                    dirtPileAlphas[1] = Mathf.Lerp(1f, 0f, progress);
                    Color middleColor = dirtPileImages[1].color;
                    middleColor.a = dirtPileAlphas[1];
                    dirtPileImages[1].color = middleColor;
                }
                
                if (dirtPileAlphas[2] > 0f)
                {
                    //  now gradually decreases the alpha values of other dirt piles 
                    dirtPileAlphas[2] = Mathf.Lerp(1f, 0f, progress);
                    Color rightColor = dirtPileImages[2].color;
                    rightColor.a = dirtPileAlphas[2];
                    dirtPileImages[2].color = rightColor;
                }
                
                // Requested on every fixed step while spraying, and only when at least three clips
                // are assigned.
                if(AudioManager.Exists() && sfx != null && sfx.Length >= 3)
                    AudioManager.Get().PlayInDevice("Task_Wash_Dishes", sfx[2]);
            }
            else
            {
                // decrement timer once per frame
                startTime -= Time.fixedDeltaTime;
                
                // e.g. spray 1.5 s, release 0.5 s, so the timer is 1.0 and alphas stay 0.5;
                // spraying again raises progress from about 0.34, so the alphas jump back up
                // toward 0.66 before fading again.
                if (startTime >= 0)
                {
                    progress = startTime / duration;
                }
                else
                {
                    startTime = 0;
                }
            }
        }

        /// <summary>
        /// Completion needs no pile marked as sprayed and all three alphas at exactly 0, reached
        /// when progress hits 1, after 3 s of spraying.
        /// </summary>
        private void CheckWinCondition()
        {
            // StopSpray clears every flag just before calling this, so on that path only the alpha
            // test decides.
            if (!gettingSprayed[0] && !gettingSprayed[1] && !gettingSprayed[2])
            {
                // Exact comparison with 0 works because a finished fade leaves alpha at exactly 0.
                if (dirtPileImages[0].color.a == 0 &&
                    dirtPileImages[1].color.a == 0 &&
                    dirtPileImages[2].color.a == 0)
                {
                    CompleteAndClose();
                    handle.SetActive(false);
                    // The handle is hidden and blanked and the bottle animation plays as the
                    // finished state.
                    handle.GetComponent<Image>().sprite = blank;
                    bottleAnim.enabled = true;
                    if(AudioManager.Exists() && sfx != null && sfx.Length >= 4)
                            AudioManager.Get().PlayAlert("Task_Wash_Dishes",
                                sfx[3]);

                    GamepadCursor.Disable(this);
                }
            }
        }
        
        /// <summary>
        /// Converts a screen position into 1920x1080 reference units and keeps it within half the
        /// frame size minus padding; e.g. a canvas 960 wide at scale 1 turns x = 480 into 960,
        /// which a frame 800 wide with padding 50 clamps to 350.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            Rect boundaries = mainFrame.rect;

            float canvasWidth = canvas.transform.GetComponent<RectTransform>().rect.width
                                * canvas.transform.GetComponent<RectTransform>().localScale.x;
            float canvasHeight = canvas.transform.GetComponent<RectTransform>().rect.height
                                 * canvas.transform.GetComponent<RectTransform>().localScale.y;

            float xBound = (boundaries.width / 2) - padding;
            float posX_Local = pos.x / (canvasWidth / 1920);

            float yBound = (boundaries.height / 2) - padding;
            float posY_Local = pos.y / (canvasHeight / 1080);

            float posXClamped = Mathf.Clamp(posX_Local, -xBound, xBound);
            float posYClamped = Mathf.Clamp(posY_Local, -yBound, yBound);

            return new Vector2(posXClamped, posYClamped);
        }

        /// <summary>
        /// A second Spray call while one is running is ignored. Otherwise the spray goes on from the
        /// time left by the last one and the flag is set for the pile whose name matches activeTarget.
        /// </summary>
        public void Spray()
        {
            // A second call while spraying is ignored, so the timer is not restarted.
            if (spraying)
            {
                return;
            }

            spraying = true;

            // Pile names must match exactly; a target with any other name still starts spraying
            // but leaves the flags unchanged.
            if (activeTarget.name == "a_UI_Left_Dirt_Pile")
            {
                gettingSprayed[0] = true;
                gettingSprayed[1] = false;
                gettingSprayed[2] = false;
            }
            else if (activeTarget.name == "b_UI__Middle_Dirt_Pile")
            {
                gettingSprayed[0] = false;
                gettingSprayed[1] = true;
                gettingSprayed[2] = false;
            }
            else if (activeTarget.name == "c_UI_Right_Dirt_Pile")
            {
                gettingSprayed[0] = false;
                gettingSprayed[1] = false;
                gettingSprayed[2] = true;
            }
        }

        public void StopSpray()
        {
            // Clearing the sprite hides the spray effect as soon as the press ends.
            spray.sprite = null;
            spraying = false;
            for (int i = 0; i < gettingSprayed.Length; i++) gettingSprayed[i] = false;
            CheckWinCondition();
        }

        public void SetActiveTarget(GameObject dirt)
        {

            if (activeTarget == null &&
               dirt.name == "a_UI_Left_Dirt_Pile" || 
               dirt.name == "b_UI__Middle_Dirt_Pile" ||
               dirt.name == "c_UI_Right_Dirt_Pile")
            {
                activeTarget = dirt;

                // The hover sound needs at least one clip.
                if(AudioManager.Exists() && sfx != null && sfx.Length >= 1)
                    AudioManager.Get().PlayInDevice("Task_Wash_Dishes", sfx[0]);
            }

            // Moves the spray to a fixed position chosen by the current target's name, whether or
            // not the target changed above.
            if (activeTarget.name == "a_UI_Left_Dirt_Pile")
            {
                spray.transform.position = new Vector3(878, 486, 0);
                Debug.Log($"this is the position of spray: {spray.transform.position}");
            }
            else if (activeTarget.name == "b_UI__Middle_Dirt_Pile")
            {
                spray.transform.position = new Vector3(961, 535, 0);
                Debug.Log($"this is the position of spray: {spray.transform.position}");
            }
            else if (activeTarget.name == "c_UI_Right_Dirt_Pile")
            {
                spray.transform.position = new Vector3(1070, 525, 0);
                Debug.Log($"this is the position of spray: {spray.transform.position}");
            }
        }

        /// <summary>
        /// Clears the target and the spray sprite when the handle leaves a pile.
        /// </summary>
        public void ReleaseActiveTarget()
        {
            activeTarget = null;
            spray.sprite = null;
        }
    }
}
