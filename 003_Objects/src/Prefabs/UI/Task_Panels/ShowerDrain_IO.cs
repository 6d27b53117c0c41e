/*
 * Runs a drag-and-drop panel where items are carried inside a frame and dropped on a drain. Items
 * tagged "Draindrop" vanish in a puff, and the task completes once none is left active. OnEnable
 * re-arms every item. PickUpItem records the held item and its pointer offset and turns dragging
 * on, and Update then moves it each frame through ClampedDrag. HandleTask ends a drop: a tagged
 * item goes to PoofItem, which hides it and checks for a win, while any other item is simply put
 * down where it is.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using System;

namespace Prefabs.UI.Task_Panels
{
    public class ShowerDrain_IO : Common.TaskPanel
    {
        [SerializeField] private Canvas canvas;
        /// <summary>
        /// Margin in canvas units, taken off the frame size before the drag range is halved in
        /// ClampedDrag.
        /// </summary>
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        [SerializeField] private Transform drain;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        /// <summary>
        /// Pointer offset of the held item, taken from its local position at pick-up (y negated)
        /// and added in ClampedDrag.
        /// </summary>
        private float posX;
        private float posY;
        private bool draggingItem;
        /// <summary>
        /// RectTransform of the held item; set by PickUpItem and read by Update, ClampedDrag and
        /// ReleaseItem.
        /// </summary>
        private RectTransform dragItemRct;
        [SerializeField] GameObject[] items;
        [SerializeField] GameObject[] _itemAnchor;
        [SerializeField] GameObject poofPrefab;

        protected override void OnEnable()
        {
            base.OnEnable();
            ResetAllItems(false, false);
        }

        private void ResetAllItems(bool dragging, bool resetPositions)
        {
            draggingItem = dragging;
            if (resetPositions)
            {

                // Draws anchors without replacement, so each item lands on a distinct anchor;
                // _itemAnchor needs at least as many entries as items. With three items the pool
                // starts as {0,1,2}, and drawing 1 leaves {0,2} for the next item.
                List<int> indexes = new List<int>();
                for (int i = 0; i < items.Length; i++)
                {
                    indexes.Add(i);
                }

                for (int i = 0; i < items.Length; i++)
                {
                    int randomIndex = indexes[UnityEngine.Random.Range(0, indexes.Count)];
                    indexes.Remove(randomIndex);
                    items[i].transform.position = _itemAnchor[randomIndex].transform.position;
                }

                print("new positions");
            }

            // Undoes what PickUpItem and PoofItem change: the item is active again, its collider
            // is on, and its scale is back to 1 from the 1.2 used while held.
            foreach (GameObject item in items)
            {
                if (item.activeSelf == false)
                {
                    item.SetActive(true);
                }
                item.GetComponent<BoxCollider2D>().enabled = true;

                if (item.GetComponent<RectTransform>().localScale != Vector3.one)
                {
                    item.GetComponent<RectTransform>().localScale = Vector3.one;
                }
            }
        }
        private void Update()
        {
            if (!draggingItem) return;

            dragItemRct.anchoredPosition = ClampedDrag(Input.mousePosition);
        }

        /// <summary>
        /// Measures the screen position from the screen centre, subtracts the frame's anchored
        /// position, adds the pick-up offset and divides by the canvas scale factor. The result is
        /// then clamped so the item stays inside the frame. With frame width 800, item width 100
        /// and padding 20, limitX is 680 and x is held in -340..340.
        /// </summary>
        private Vector2 ClampedDrag(Vector2 pos)
        {
            var halfWidth = (float)Screen.width / 2;
            var halfHeight = (float)Screen.height / 2;

            var anchoredPosition = new Vector2(((
                    pos.x - halfWidth) - mainFrame.anchoredPosition.x + posX) / canvas.scaleFactor,
                ((pos.y - halfHeight) - mainFrame.anchoredPosition.y + posY) / canvas.scaleFactor);

            var limitX = mainFrame.rect.width - dragItemRct.rect.width - padding;
            var limitY = mainFrame.rect.height - dragItemRct.rect.height - padding;;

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

        public void PickUpItem(GameObject item)
        {
            GameObject selectedObject = item;
            item.GetComponent<BoxCollider2D>().enabled = false;
            // The drain's collider is switched on here, once something is being carried.
            drain.gameObject.GetComponent<BoxCollider2D>().enabled = true;

            var posX = selectedObject.GetComponent<RectTransform>().localPosition.x;
            var posY = -selectedObject.GetComponent<RectTransform>().localPosition.y;

            draggingItem = true;
            dragItemRct = item.GetComponent<RectTransform>();
            this.posX = posX;
            this.posY = posY;
            // The held item is enlarged to 1.2; ReleaseItem and ResetAllItems bring it back to 1.
            dragItemRct.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }

        public void ReleaseItem(GameObject item)
        {
            item.GetComponent<BoxCollider2D>().enabled = true;
            draggingItem = false;
            dragItemRct.localScale = Vector3.one;

        }

        private void PoofItem(GameObject item)
        {
            // The puff gets a CleanUp component with a 0.7 delay, a fixed scale and size, and is
            // parented to the item before the item is hidden.
            GameObject poof = Instantiate(poofPrefab, item.transform.position, Quaternion.identity);
            poof.AddComponent<CleanUp>();
            poof.GetComponent<CleanUp>().delay = 0.7f;
            poof.transform.localScale = new Vector3(800, 800, 800);
            poof.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 300f);
            poof.transform.SetParent(item.transform);

            item.SetActive(false);
            item.GetComponent<BoxCollider2D>().enabled = false;

            CheckWinCondition();

        }

        private void CheckWinCondition()
        {
            // Wins only when every item is inactive; with an empty items array the check would
            // pass at once.
            bool win = true;

            foreach (GameObject item in items)
            {
                if (item.activeSelf == true)
                {
                    win = false;
                }
            }

            if (win)
            {
                NetworkTasks.CompleteTask(NetworkTasks.ShowerDrain, Close);
            }
        }

        /// <summary>
        /// The tag alone decides the outcome: "Draindrop" items are drained, and anything else is
        /// released where it stands.
        /// </summary>
        public void HandleTask(GameObject item)
        {
            if(item.tag == "Draindrop")
            {
                PoofItem(item);
            }
            else
            {
                ReleaseItem(item);
            }
        }
    }
}
