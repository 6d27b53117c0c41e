/*
 * Runs a sorting panel where shuffled trash items are dragged onto an organic or a recycling bin.
 * WastePointerHandler sits on each spawned item and forwards its pointer down and up to
 * WasteSort.PickUp and Drop. On enable, the counters are reset and old items destroyed. The prefab
 * array is shuffled, and one clone is placed per location. While dragging, Update moves the held
 * rect. Scoring runs in OnTriggerEnter2D: a correct drop hides the item, plays its sound and
 * schedules WinConditionCheck, and the fourth check completes the task. The gamepad path sets the
 * bin and calls the same scoring directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels
{
    public class WastePointerHandler : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        WasteSort parentScript; // a reference to the main script responsible for this item.  to be set by spawner

        /// <summary>
        /// GenerateTrash calls this on every clone, and it must run before any pointer event
        /// reaches the handler, since both handlers forward through parentScript.
        /// </summary>
        public void Setup(WasteSort _parentScript)
        {
            parentScript = _parentScript;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            parentScript.PickUp(this.gameObject);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            parentScript.Drop();
        }

        public void PointerClick()
        {

        }
    }

    public class WasteSort : TaskPanel, GamepadTaskHelper.IGamepadTask
    {
        /// <summary>
        /// Canvas whose scale factor converts screen offsets to canvas units in ClampedDrag and in
        /// the gamepad offsets.
        /// </summary>
        [SerializeField] Canvas _cs;
        [SerializeField] float _pad;
        [SerializeField] GameObject _apple;
        [SerializeField] GameObject organicRepo;
        [SerializeField] GameObject recyclingRepo;
        [SerializeField] GameObject trash;

        /// <summary>
        /// Shuffled in place on each enable, so the serialized order changes between openings;
        /// trashPrefabLocations needs at least as many entries.
        /// </summary>
        [SerializeField] WastePointerHandler[] trashPrefabs;
        [SerializeField] GameObject[] trashPrefabLocations;

        /// <summary>
        /// Indices used: 0 pick-up, 1 drop, 2 to 5 organic items, 6 to 9 recycling items, 10 wrong
        /// drop, 11 win, so at least twelve clips are needed.
        /// </summary>
        [SerializeField] AudioClip[] sfx;
        [SerializeField] GameObject organic;
        [SerializeField] GameObject recycling;
        /// <summary>
        /// The bin a drop is scored against; set by PickUp, setGarbageType or HandleDrop, and must
        /// be non-null when OnTriggerEnter2D scores.
        /// </summary>
        GameObject activeGarbageType;

        bool isDragging;
        GameObject selectedItem;
        float posX, posY;
        RectTransform fR;
        RectTransform dragItemRct;
        /// <summary>
        /// Scoring compares against these names, so each clone's name must match one entry exactly,
        /// including case.
        /// </summary>
        List<string> organicList = new() { "Apple", "Banana", "Egg shell", "Peel" };
        List<string> recycleList = new() { "Plastic bottle", "Newspaper", "Aluminum can", "Soda Can" };
        /// <summary>
        /// Counts correct drops through WinConditionCheck; reset by ResetIO.
        /// </summary>
        int itemCollideCheck;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
        [SerializeField] private Transform organicDrop;
        [SerializeField] private Transform recyclingDrop;


        protected override void OnEnable()
        {
            base.OnEnable();
            fR = (RectTransform)transform;

            // Both drop colliders start disabled; HandleDrop disables them again after use.
            organicDrop.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            recyclingDrop.gameObject.GetComponent<BoxCollider2D>().enabled = false;

            // Counters are cleared before new trash is spawned, so each opening starts at zero
            // correct drops.
            ResetIO();
            GenerateTrash();
        }

        private int currentItem;
        private List<WastePointerHandler> items;

        private void ResetIO()
        {
            currentItem = 0;
            itemCollideCheck = 0;
        }

        private void DestroyOldTrash()
        {
            // A null or empty list means nothing has been spawned yet. The list itself is not
            // cleared here; GenerateTrash replaces it.
            if (items == null || items.Count == 0) return;

            foreach(WastePointerHandler item in items)
            {
                Destroy(item.gameObject);
            }
        }


        private void GenerateTrash()
        {
            DestroyOldTrash();

            items = new List<WastePointerHandler>();

            // Fisher-Yates shuffle: from the last index down, swap with a random index in 0..i
            // (Range's int max is exclusive, hence i + 1). With four prefabs, i = 3 picks j in
            // 0..3, then i = 2 picks in 0..2, and so on.
            for(int i = trashPrefabs.Length - 1; i >= 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);

                var item = trashPrefabs[j];

                trashPrefabs[j] = trashPrefabs[i];
                trashPrefabs[i] = item;
            }

            for(int i = 0; i < trashPrefabs.Length; i++)
            {
                // Clones are parented to the panel's parent, not the panel, and take the world
                // position of the location at the same index.
                var main = Instantiate(trashPrefabs[i], this.transform.parent);

                main.GetComponent<WastePointerHandler>().Setup(this);
                // The clone keeps its prefab's name, which the name lists match.
                main.name = trashPrefabs[i].name;

                main.GetComponent<RectTransform>().position = trashPrefabLocations[i].GetComponent<RectTransform>().position;

                items.Add(main);
            }
        }

        protected override void Awake()
        {
            // Registers with the gamepad helper before the base Awake runs.
            gamepadTaskHelper.RegisterTask(this);
            base.Awake();
        }

        // Update is called once per frame
        public void Update()
        {
            // Only moves while a drag is active; Drop clears isDragging, which stops the movement.
            if (isDragging == true)
            {
                dragItemRct.position = ClampedDrag(Input.mousePosition);
            }
        }

        public void PickUp(GameObject item)
        {
            selectedItem = item;
            // Picking up a bin object itself selects that bin as the active target; a trash item
            // ("Handler") clears the target, and its own pointer handler's release drops it.
            if (selectedItem.Equals(organic))
            {
                PlaySound(sfx[0]);
                activeGarbageType = organicRepo;
            }
            else if (selectedItem.Equals(recycling))
            {
                PlaySound(sfx[0]);
                activeGarbageType = recyclingRepo;
            }
            else if (selectedItem.tag == "Handler")
            {

                PlaySound(sfx[0]);
                activeGarbageType = null;
            }

            // A bin's collider is enabled only when a bin is the active target and the picked
            // object is not a "Handler" item. An object with none of the three identities leaves
            // activeGarbageType at its earlier value.
            if (selectedItem != null && activeGarbageType != null && !selectedItem.CompareTag("Handler"))
            {
                activeGarbageType.GetComponent<BoxCollider2D>().enabled = true;
            }
            {
                // This block always runs: it stores the pointer offset (y negated), starts
                // dragging and enlarges the held rect to 1.2.
                var posX = selectedItem.GetComponent<RectTransform>().localPosition.x;
                var posY = -selectedItem.GetComponent<RectTransform>().localPosition.y;

                isDragging = true;
                dragItemRct = item.GetComponent<RectTransform>();
                this.posX = posX;
                this.posY = posY;
                dragItemRct.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            }

        }

        public void Drop()
        {
            PlaySound(sfx[1]);
            // Re-enables the pointer handler on "Handler" items.
            if (selectedItem != null && selectedItem.CompareTag("Handler"))
            {
                selectedItem.GetComponent<WastePointerHandler>().enabled = true;
            }
            isDragging = false;
            // Leaves the item at 1.05 rather than 1. Disabling the bin collider afterwards stops
            // later contacts from scoring, but activeGarbageType keeps its value.
            selectedItem.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
            if (activeGarbageType != null)
            {
                activeGarbageType.GetComponent<BoxCollider2D>().enabled = false;
            }

        }

        /// <summary>
        /// Same mapping as a screen-to-anchor conversion: measure from the screen centre, subtract
        /// the panel's anchored position, add the pick-up offset and divide by the scale factor.
        /// Then clamp each axis to half of the panel size minus item size minus _pad.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {

            var halfWidth = (float)Screen.width / 2;
            var halfHeight = (float)Screen.height / 2;

            var anchoredPosition = new Vector2(((
                    pos.x - halfWidth) - fR.anchoredPosition.x + posX) / _cs.scaleFactor,
                ((pos.y - halfHeight) - fR.anchoredPosition.y + posY) / _cs.scaleFactor);

            var limitX = fR.rect.width - dragItemRct.rect.width - _pad;
            var limitY = fR.rect.height - dragItemRct.rect.height - _pad;

            if (anchoredPosition.x <= (-limitX / 2))
            {
                anchoredPosition.x = -limitX / 2;
            }

            if (anchoredPosition.x >= (limitX / 2))
            {
                anchoredPosition.x = limitX / 2;
            }

            if (anchoredPosition.y <= -limitY / 2)
            {
                anchoredPosition.y = -limitY / 2;
            }

            if (anchoredPosition.y >= limitY / 2)
            {
                anchoredPosition.y = limitY / 2;
            }

            return anchoredPosition;
        }

        public void setGarbageType(GameObject garbageType)
        {
            activeGarbageType = garbageType;
        }

        private void PlaySound(AudioClip sound)
        {
            // All sounds go through the shared GameController's 2D playback.
            Core.GameController.Instance.PlaySound2D(sound);
        }

        public void releaseGarbageType()
        {
            activeGarbageType = null;
        }


        /// <summary>
        /// Scores only contacts from "GarbageDrop"-tagged colliders during a drag. A drop counts
        /// only when the name is in the active bin's list and the bin carries the matching tag
        /// ("Organic" or "Recycle"). increment can only reach 1.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            int increment = 0;

            if (collision.gameObject.tag == "GarbageDrop")
            {
                if (isDragging)
                {

                    if (activeGarbageType.Equals(organicRepo) && organicList.Contains(selectedItem.name))
                    {
                        if (activeGarbageType.tag == "Organic")
                        {
                            selectedItem.gameObject.SetActive(false);
                            switch (selectedItem.name)
                            {
                                case "Apple":
                                    PlaySound(sfx[2]);
                                    break;
                                case "Banana":
                                    PlaySound(sfx[3]);
                                    break;
                                case "Peel":
                                    PlaySound(sfx[4]);
                                    break;
                                case "Egg shell":
                                    PlaySound(sfx[5]);
                                    break;
                            }
                            increment += 1;
                        }
                    }
                    else if (activeGarbageType.Equals(recyclingRepo) && (recycleList.Contains(selectedItem.name)))
                    {
                        if (activeGarbageType.tag == "Recycle")
                        {
                            selectedItem.gameObject.SetActive(false);
                            switch (selectedItem.name)
                            {
                                case "Plastic bottle":
                                    PlaySound(sfx[6]);
                                    break;
                                case "Newspaper":
                                    PlaySound(sfx[7]);
                                    break;
                                case "Soda Can":
                                    PlaySound(sfx[8]);
                                    break;
                                case "Aluminum can":
                                    PlaySound(sfx[9]);
                                    break;
                            }
                            increment += 1;
                        }
                    }

                    // A correct drop fades the item's image to zero alpha and schedules the win
                    // check 0.1 s later. Invoke finds the method by name, so renaming
                    // WinConditionCheck needs this string changed too.
                    if (increment == 1)
                    {
                        Invoke("WinConditionCheck", 0.1f);
                        selectedItem.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    }

                    else
                    {
                        // A wrong drop plays sfx[10] and moves the item to its parent's origin.
                        PlaySound(sfx[10]);
                        print("Loss");
                        selectedItem.transform.localPosition = Vector3.zero;
                    }
                }
            }
        }

        private void WinConditionCheck()
        {
            itemCollideCheck += 1;

            // Exactly four correct drops win; a fifth would not trigger again. The counter is
            // reset on enable with the new trash, so each opening sorts all four again.
            if (itemCollideCheck == 4)
            {
                print("Win");
                PlaySound(sfx[11]);

                // Complete, which closes the panel, is the callback given to CompleteTask.
                NetworkTasks.CompleteTask(NetworkTasks.TrashAndRecycling, Complete);
            }
        }
        private void Complete()
        {
            Close();
        }
        /// <summary>
        /// Gamepad path: index 0 means the organic bin and 1 means recycling; the target bin is
        /// set, then scoring is run directly.
        /// </summary>
        public void HandleDrop(int dropIndex)
        {
            // Any index other than 0 or 1 does nothing. The drop collider itself is passed in so
            // the tag check sees the drop object, and scoring still requires isDragging to be
            // true.
            switch (dropIndex)
            {
                case 0:
                    setGarbageType(organicRepo);
                    OnTriggerEnter2D(organicDrop.gameObject.GetComponent<BoxCollider2D>());
                    organicDrop.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    break;
                case 1:
                    setGarbageType(recyclingRepo);
                    OnTriggerEnter2D(recyclingDrop.gameObject.GetComponent<BoxCollider2D>());
                    recyclingDrop.gameObject.GetComponent<BoxCollider2D>().enabled = false;
                    break;
            }
        }

        public void OnGamepadConnected()
        {
            // Removes the spawned trash and zeroes the counters, without spawning new items.
            DestroyOldTrash();
            ResetIO();
        }

        public void OnGamepadSelect(int index, GamepadHelper item)
        {
            // Builds a bare proxy object with an EventTrigger, offset from the selected helper by
            // (120, -50) times the canvas scale.
            var fakePoint = new GameObject();
            fakePoint.AddComponent<EventTrigger>();

            var scale = _cs.scaleFactor;

            fakePoint.transform.position = item.transform.position - new Vector3(120*scale, -50*scale);

            var animal = items[0];
            Image image = animal.GetComponent<Image>();
            Sprite animalSprite = image.sprite;

            // The copy shown under the cursor is cloned from items[0], the first spawned item, and
            // its handler is disabled so the copy forwards no pointer events.
            GameObject cursorObj = Instantiate(animal.gameObject, gamepadTaskHelper.cursor.transform);
            cursorObj.GetComponent<WastePointerHandler>().enabled = false;

            cursorObj.transform.position = gamepadTaskHelper.cursor.transform.position - new Vector3(120, -50);

            // The cursor is reparented to the proxy, and the proxy is then handed to PickUp as the
            // selected item.
            gamepadTaskHelper.cursor.SetParent(fakePoint.transform);
            gamepadTaskHelper.cursorReverted = false;

            fakePoint.transform.position -= new Vector3(120 * scale, -50 * scale) - gamepadTaskHelper.cursor.transform.position;

            selectedItem = fakePoint;

            PickUp(selectedItem);
        }

        public void OnGamepadDisconnect()
        {

            // Simulates a pointer release on every EventTrigger under the helper's current item,
            // which ends any gamepad-held drag.
            if (gamepadTaskHelper.currentItem != null)
            {
                var eventTriggers = gamepadTaskHelper.currentItem.GetComponentsInChildren<EventTrigger>();

                foreach (EventTrigger eventTrigger in eventTriggers)
                {
                    eventTrigger.OnPointerUp(null);
                }
            }
            
        }
    }
}
