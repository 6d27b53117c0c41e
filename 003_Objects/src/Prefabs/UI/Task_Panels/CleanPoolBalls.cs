/*
 * Runs a wipe-one-stain panel. Each time it is enabled it hides the child objects whose names
 * contain "Sprite", picks one random slot from stainSlot, shows it and gives it a random sprite,
 * then places the cloth at a fixed spot scaled to the canvas. Wiping the shown slot blackens it
 * and, 0.5 s later, plays a clean sound and completes and closes the panel; wipes on any other
 * slot are ignored. Releasing the cloth snaps it back to its rest spot, and losing the gamepad
 * while dragging moves it to the panel centre.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using SpriteNameHash = System.Int32;
using SpriteRef = UnityEngine.Sprite;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// This script handles the drag and drop functionality for the cleaning pool balls task
    /// The way this script is currently set up is meant to make sure that one wipe is used per hole/target
    /// </summary>
    public class CleanPoolBalls : Common.TaskPanel, GamepadCursor.IGamepadCursor
    {
        [SerializeField] private GameObject cloth;
        [SerializeField] private List<Sprite> sprites;
        [SerializeField] private List<GameObject> stainSlot; // GameObjects associated with the stains
        [SerializeField] private AudioClip[] audioClipWipes;
        [SerializeField] private AudioClip[] audioClipCleanWipes;

        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private GamepadCursor gamepadCursor;
        private float posX;
        private float posY;
        private bool draggingCloth;

        /// <summary>
        /// Both lists are rebuilt from the serialized data on every pick.
        /// </summary>
        private List<GameObject> listSlot;
        private List<SpriteRef> listSprite;
        private GameObject selectedSlot; // GameObject selected by the "cloth"
        private SpriteRef selectedSprite; // Sprite of the selected target/stain
        private RectTransform dragItemRct;
        private Vector2 clothPos;
        protected override void Awake()
        {
            base.Awake();
            // Fixed cloth rest position: OnEnable scales it to the canvas, while
            // ReleaseMouseButton uses it as it is.
            clothPos = new Vector2(694.0f, -313.0f);
            
            dragItemRct = cloth.GetComponent<RectTransform>();
            // The gamepad cursor is spawned once here, and OnEnable disables it again on each
            // opening.
            GamepadCursor.Spawn(dragItemRct.position, "PoolBall", 1, this);
        }

        protected override void OnEnable()
        {
            IntroModal.OpenModal(this);

            dragItemRct = cloth.GetComponent<RectTransform>();
            posX = dragItemRct.anchoredPosition.x;
            posY = dragItemRct.anchoredPosition.y;

            // The capacity of 6 is only a starting size; the lists grow if more slots or sprites
            // are assigned.
            listSlot = new List<GameObject>(6);
            listSprite = new List<SpriteRef>(6);
            
            // Must run before the cloth placement below, which reads selectedSlot's parent.
            PutRandomSpriteInRandomSlot();

            
            var pos = new Vector2(clothPos.x, clothPos.y);
            // GetComponentInParent checks the parent itself first, so this is normally the
            // parent's own RectTransform.
            var canvasPos = selectedSlot.transform.parent
                .GetComponentInParent<RectTransform>();
            var canvasRectWidth = canvasPos.rect.width;
            var canvasRectHeight = canvasPos.rect.height;

            // Scales the rest spot by the reference size over the parent's rect; e.g. a 960x540
            // parent gives factor 2, so (694, -313) becomes (1388, -626).
            var clothX = pos.x * (1920 / canvasRectWidth);
            var clothY = pos.y * (1080 / canvasRectHeight);
            
            dragItemRct.localPosition = new Vector3(clothX, clothY, 0.0f);
            
            GamepadCursor.Disable(this);
        }

        private void OnDisable()
        {
            draggingCloth = false;
        }
        private void Update()
        {
            // The cursor follows the cloth only while it is being dragged.
            if(draggingCloth)
                SpawnGamepadCursorAt(dragItemRct.position);
        }
        private void ClearLists()
        {
            // Matching is by name only: every direct child whose name contains "Sprite" is hidden,
            // and PickRandomSlot then shows the chosen slot.
            for (int i = 0; i < this.transform.childCount; ++i)
            {
                if (this.transform.GetChild(i).name.Contains("Sprite"))
                {
                    this.transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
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
        private void PickRandomSlot()
        {
            listSlot.Clear();
            foreach (GameObject go in stainSlot)
            {
                listSlot.Add(go);
            }

            // Random.Range with int bounds excludes the upper bound, so any index of the list can
            // come up.
            int randomSlot = Random.Range(0, listSlot.Count);

            selectedSlot = listSlot[randomSlot];
            selectedSlot.SetActive(true);
            
        }
        private void PickRandomSprite()
        {
            listSprite.Clear();
            // With no sprites assigned, the list holds only the previous selectedSprite, which
            // then gets picked again.
            if (sprites is { Count: > 0 })
                foreach (Sprite spr in sprites)
                {
                    listSprite.Add(spr);
                }
            else
                listSprite.Add(selectedSprite);

            int randomSprite = Random.Range(0, listSprite.Count);

            // A slot that already has a sprite gets a random one from the list; a slot whose
            // sprite is null keeps null.
            selectedSprite = selectedSlot.GetComponent<Image>().sprite != null ?
                listSprite[randomSprite] :
                selectedSlot.GetComponent<Image>().sprite;
            // White undoes the black left by a previous wipe of this slot.
            selectedSlot.GetComponent<Image>().color =
                Color.white;
            selectedSlot.GetComponent<Image>().sprite = selectedSprite;
        }
        private void PutRandomSpriteInRandomSlot()
        {
            ClearLists();
            PickRandomSlot();
            PickRandomSprite();
        }

        public void PickUpCloth(GameObject item)
        {
            // Only sets the flag that makes Update keep the gamepad cursor on the cloth.
            draggingCloth = true;
        }
        public void ReleaseMouseButton()
        {
            draggingCloth = false;

            // Snaps back to the unscaled rest spot, which differs from OnEnable's scaled spot
            // unless the canvas rect is 1920x1080.
            dragItemRct.localPosition = new Vector3(clothPos.x, clothPos.y, 0.0f);
        }

        public void Wipe(GameObject stain)
        {
            // Only the slot picked on enable counts; wiping any other object does nothing.
            if (selectedSlot != stain)
            {
                return;
            }

            if (AudioManager.Exists()
                && audioClipWipes is { Length: >= 1 })
                AudioManager.Get().PlayInDevice("Task_Wash_Dishes",
                    audioClipWipes[Random.Range(0, audioClipWipes.Length)]);

            selectedSlot.GetComponent<Image>().color = Color.black;
            // The 0.5 s delay lets the blackened slot show before the panel completes and closes.
            Invoke(nameof(WinCondition), 0.5f);
        }

        private void WinCondition()
        {
            if (AudioManager.Exists()
                && audioClipCleanWipes is { Length: >= 1 })
                AudioManager.Get().PlayAlert("Task_Wash_Dishes",
                    audioClipCleanWipes[Random.Range(0, audioClipCleanWipes.Length)]);
            CompleteAndClose();
        }
        
        public void OnGamepadConnected()
        {
        }

        /// <summary>
        /// Acts only while dragging: it stops the drag and moves the cloth to the panel centre.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            // Moves cursor back to center of panel
            if (draggingCloth)
            {
                draggingCloth = false;

                {
                    dragItemRct.localPosition = new Vector3(0.0f,0.0f,0.0f);
                }
            }
        }
    }
}
