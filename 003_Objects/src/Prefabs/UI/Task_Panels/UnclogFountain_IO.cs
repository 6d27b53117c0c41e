/*
 * Runs an unclog task with three draggable items and a drain. Opening an unfinished task puts
 * every item back on its matching _itemAnchor and shows it. An item follows the mouse while held.
 * On release PoofItem checks its distance to the drain: a close item is hidden, a poof is spawned
 * there and CheckWinCondition reports progress or completion, while a far drop sends every item
 * home. HandleTask runs the same drop test without dragging, for gamepad use, and closes the panel
 * of a finished task.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Prefabs.UI.Task_Panels
{
    public class UnclogFountain_IO : TaskPanel
    {
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private Transform drain;

        private float posX;
        private float posY;
        private bool draggingItem;
        private RectTransform dragItemRct;
        /// <summary>
        /// Gap between the item y and the mouse y at pickup; Update adds it only when it is
        /// positive.
        /// </summary>
        private float grabOffsetY;

        [SerializeField] private GameObject[] items;
        [SerializeField] private GameObject[] _itemAnchor;
        [SerializeField] private GameObject poofPrefab;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;


        protected override void OnEnable()
        {
            base.OnEnable();

            // _itemAnchor must have an entry for each item.
            if (!_task.IsComplete)
                for (var i = 0; i < items.Length; i++)
                {
                    items[i].transform.position = new Vector3(_itemAnchor[i].transform.position.x,
                        _itemAnchor[i].transform.position.y, 0);
                    items[i].SetActive(true);
                }
        }


        /// <summary>
        /// With resetPositions false, every item stays where it is and only the drag flag is set.
        /// </summary>
        private void ResetAllItems(bool dragging, bool resetPositions)
        {
            // If we are not resetting the positions we pass in false.
            if (resetPositions)
                for (var i = 0; i < items.Length; i++)
                    items[i].transform.position = new Vector3(_itemAnchor[i].transform.position.x,
                        _itemAnchor[i].transform.position.y, 0);

            draggingItem = dragging;
        }

        private void Update()
        {
            if (draggingItem)
            {
                posX = dragItemRct.transform.position.x;
                posY = dragItemRct.transform.position.y;
                var vec = ClampedDrag(Input.mousePosition);

                // Example: picked at y 400 with the mouse at 380, the item stays 20 above the
                // cursor; picked with the mouse at 420, the offset is -20, treated as 0, so the
                // item sits at the cursor y.
                dragItemRct.transform.position = new Vector2(vec.x, vec.y + (grabOffsetY < 0 ? 0 : grabOffsetY));
            }
        }


        private Vector2 ClampedDrag(Vector2 pos)
        {
            Vector2 clampedPos = new(Mathf.Clamp(pos.x, 0, Screen.width),
                Mathf.Clamp(pos.y, 0, Screen.height));

            return clampedPos;
        }


        public void PickUpItem(GameObject item)
        {
            // Only the first three items can be picked up, and only before completion.
            if ((items[0] == item || items[1] == item || items[2] == item) && !_task.IsComplete)
            {
                posX = item.transform.position.x;
                posY = item.transform.position.y;
                grabOffsetY = posY - Input.mousePosition.y;
                draggingItem = true;
                dragItemRct = item.GetComponent<RectTransform>();
            }
        }

        public void ReleaseItem(GameObject item)
        {
            if (items[0] == item || items[1] == item || items[2] == item) PoofItem(item);
        }

        private void PoofItem(GameObject item)
        {
            if (items[0] == item)
            {
                // The distance is measured between transforms, so 1.5 is in world units.
                if (Vector3.Distance(drain.position, items[0].transform.position) < 1.5f)
                {
                    // The item is hidden before CheckWinCondition runs, so it no longer counts as
                    // remaining.
                    items[0].SetActive(false);
                    ResetAllItems(false, false);
                    // The poof is spawned at the item's drop point, before the item is moved home.
                    var poof = Instantiate(poofPrefab, items[0].transform.position, Quaternion.identity);
                    items[0].transform.position = new Vector3(_itemAnchor[0].transform.position.x,
                        _itemAnchor[0].transform.position.y, 0);

                    gamepadTaskHelper.ReleaseTarget();

                    CheckWinCondition();
                }
                else
                {
                    // A miss sends every item, not just the dropped one, back to its anchor and
                    // ends the drag.
                    ResetAllItems(false, true);
                }
            }

            if (items[1] == item)
            {
                if (Vector3.Distance(drain.position, items[1].transform.position) < 1.5f)
                {
                    items[1].SetActive(false);
                    ResetAllItems(false, false);
                    var poof = Instantiate(poofPrefab, items[1].transform.position, Quaternion.identity);
                    items[1].transform.position = new Vector3(_itemAnchor[1].transform.position.x,
                        _itemAnchor[1].transform.position.y, 0);
                    gamepadTaskHelper.ReleaseTarget();

                    CheckWinCondition();
                }
                else
                {
                    ResetAllItems(false, true);
                }
            }

            if (items[2] == item)
            {
                if (Vector3.Distance(drain.position, items[2].transform.position) < 1.5f)
                {
                    items[2].SetActive(false);
                    ResetAllItems(false, false);
                    var poof = Instantiate(poofPrefab, items[2].transform.position, Quaternion.identity);
                    items[2].transform.position = new Vector3(_itemAnchor[2].transform.position.x,
                        _itemAnchor[2].transform.position.y, 0);
                    gamepadTaskHelper.ReleaseTarget();

                    CheckWinCondition();
                }
                else
                {
                    ResetAllItems(false, true);
                }
            }
        }

        /// <summary>
        /// Any item still active means progress only; with three items, the first two drops report
        /// progress and the third completes the task without an extra progress step.
        /// </summary>
        private void CheckWinCondition()
        {
            foreach (var item in items)
                if (item.activeSelf)
                {
                    _task.IncrementProgress();
                    return;
                }

            _task.CompleteTask();
        }


        /// <summary>
        /// The item must be one of the three and still shown. Pick-up and release happen in one
        /// call, so the drop test uses where the item already is; after completion the call closes
        /// the panel instead.
        /// </summary>
        public void HandleTask(GameObject item)
        {
            if (item == items[0] && items[0].activeSelf ||
                item == items[1] && items[1].activeSelf ||
                item == items[2] && items[2].activeSelf)
            {
                if (!_task.IsComplete)
                {
                    PickUpItem(item);
                    ReleaseItem(item);
                }
                else
                    _task.Close();
            }
        }
    }
}
