/*
 * Runs a drag-and-drop sorting task. Opening an unfinished task gives each paper a random sprite,
 * labels the four boxes with translated manifest strings, returns the boxes to fixed home spots
 * and fades the three shelves out. While a box is held, Update moves it with the mouse or the
 * gamepad cursor. SetShelf and ReleaseShelf track the shelf under the box, and ReleaseBox either
 * hands the box label to SetShelvesActive or sends the box back through its DragDrop.
 * SetShelvesActive may fade one shelf and then runs CheckCorrect, which completes the task when
 * every paper's label text matches the text under its Box child. A listener added in Awake
 * retargets the gamepad cursor onto papers when the mouse takes over.
 */
using Data;
using System;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Implements the gamepad hooks, which switch every box and shelf between stock and highlighted
    /// sprites.
    /// </summary>
    public class OrganizeBoxes_IO : TaskPanel, GamepadCursor.IGamepadCursor
    {
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;

        private float posX;
        /// <summary>
        /// Box y at pickup, refreshed on each dragging frame before the offset is applied.
        /// </summary>
        private float posY;
        private bool draggingBox;
        private RectTransform dragItemRct;
        private Canvas canvas;

        [SerializeField] private GameObject[] boxes;
        [SerializeField] private GameObject[] papers;
        [SerializeField] private GameObject[] shelves;
        [SerializeField] private Sprite[] spritePaper;
        [SerializeField] private AudioClip[] sfx;
        [SerializeField] private GamepadCursor gamepadCursor;
        /// <summary>
        /// Filled by SetHomePositionBoxes; the four entries set there fix where the boxes return on
        /// each opening.
        /// </summary>
        private Vector2[] homePos;

        private int[] topArray;
        /// <summary>
        /// Box labels in order: box i shows entry i.
        /// </summary>
        private string[] solutionArray;

        /// <summary>
        /// The shelf under the dragged box; SetShelf keeps the first one until ReleaseShelf or
        /// SetShelvesActive clears it.
        /// </summary>
        private GameObject activeShelf;

        protected override void Awake()
        {
            base.Awake();
            // SetUpPapers runs only when the second box has no DragDrop component.
            if (boxes[1].GetComponent<DragDrop>() == null) SetUpPapers();

            // For each object under the gamepad cursor, a "Paper" object becomes the locked target
            // when activeShelf's ToString matches one of the three shelf names and the matching
            // shelves entry is active. A GameObject's ToString is its name followed by "
            // (UnityEngine.GameObject)". Any other object clears the target. Each pass overwrites
            // the last one, so the final overlapping object decides.
            gamepadCursor.OnMouseControlled.AddListener(newStatus =>
            {
                foreach (var TO in gamepadCursor.overlappingObjs)
                {
                    if (TO.ToString().Contains("Paper") && shelves[0].activeSelf && activeShelf?.ToString() == "Shelf_1 (UnityEngine.GameObject)")
                    {
                        gamepadCursor.Unlock();
                        gamepadCursor.targetObject = TO;
                        gamepadCursor.Lock();
                    }
                    else if(TO.ToString().Contains("Paper") && shelves[1].activeSelf && activeShelf?.ToString() == "Shelf_2 (UnityEngine.GameObject)")
                    {
                        gamepadCursor.Unlock();
                        gamepadCursor.targetObject = TO;
                        gamepadCursor.Lock();
                    }
                    else if(TO.ToString().Contains("Paper") && shelves[2].activeSelf && activeShelf?.ToString() == "Shelf_3 (UnityEngine.GameObject)")
                    {
                        gamepadCursor.Unlock();
                        gamepadCursor.targetObject = TO;
                        gamepadCursor.Lock();
                    }
                    else
                    {
                        gamepadCursor.Unlock();
                        gamepadCursor.targetObject = null;
                        gamepadCursor.Lock();
                    }
                }
                
                // Runs after the loop even when no objects overlap.
                gamepadCursor.TryUpdateTarget();
                
            });

        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // A finished task keeps its boxes, papers and shelves as they were.
            if (_task.IsComplete)
            {
                return;
            }
            
            if (GamepadCursor.IGamepadCursor.IsGamepadConnected) gamepadCursor.AllowMovement();

            SetHomePositionBoxes();

            // topArray holds a paper sprite index per paper, 0 to 2 from UnityEngine.Random.Range(0, 3). papers
            // and boxes need 4 entries for the loops below.
            topArray = new[] { UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0, 3), UnityEngine.Random.Range(0, 3) };
            solutionArray = new[]
            {
                TextTranslator.Translate("manifest_02"),
                TextTranslator.Translate("manifest_03"),
                TextTranslator.Translate("manifest_04"),
                TextTranslator.Translate("manifest_05")
            };
            // One random paper, index select, then gets spritePaper[3], so spritePaper needs four
            // sprites and that paper always differs from the rest, which use 0 to 2.
            var select = UnityEngine.Random.Range(0, topArray.Length);

            for (var i = 0; i < 4; i++)
                papers[i].GetComponent<Image>().sprite = spritePaper[topArray[i]];

            papers[select].GetComponent<Image>().sprite = spritePaper[3];

            for (var i = 0; i < 4; i++)
                boxes[i].transform.Find("TextPlaceholder").GetComponent<Text>().text = solutionArray[i];

            for (var i = 0; i < 4; i++)
            {
                // Each box starts highlighted, unclicked and at its home spot.
                boxes[i].transform.Find("Background").GetComponent<Image>().sprite = boxes[i].GetComponent<DragDrop>().spriteHighlighted;
                boxes[i].GetComponent<DragDrop>()._clicked = false;
                boxes[i].transform.position = new Vector3(homePos[i].x, homePos[i].y, 0);
            }


            // Shelves are first made fully visible so the fades always start from 1; the three
            // fades last 0.3, 0.2 and 0.12 s.
            for (var i = 0; i < 3; i++) shelves[i].GetComponent<CanvasGroup>().alpha = 1f;

            LeanTween.alphaCanvas(shelves[0].GetComponent<CanvasGroup>(), 0f, 0.3f).setFrom(1);
            LeanTween.alphaCanvas(shelves[1].GetComponent<CanvasGroup>(), 0f, 0.2f).setFrom(1);
            LeanTween.alphaCanvas(shelves[2].GetComponent<CanvasGroup>(), 0f, 0.12f).setFrom(1);

            // Runs at once, so a layout whose labels already match completes the task on opening.
            CheckCorrect();
        }

        /// <summary>
        /// Clears the cursor's overlap list by passing null and refreshes its target, guarded
        /// against a missing cursor reference.
        /// </summary>
        private void OnDisable()
        {
            if (gamepadCursor != null)
            {
                gamepadCursor.AddOverlapRemove(null);
                gamepadCursor.TryUpdateTarget();
            }
        }


        /// <summary>
        /// homePos is sized by boxes.Length but only entries 0 to 3 are set, so boxes needs at
        /// least four entries; all of them share y 480.05.
        /// </summary>
        private void SetHomePositionBoxes()
        {
            homePos = new Vector2[boxes.Length];
            homePos[0] = new Vector2(2857.36f, 480.05f);
            homePos[1] = new Vector2(3100.36f, 480.05f);
            homePos[2] = new Vector2(3343.36f, 480.05f);
            homePos[3] = new Vector2(3586.36f, 480.05f);
        }


        private void SetUpPapers()
        {
            // Each top value is 1430 / 0.09 ≈ 15888.9 times r/100 plus 5675, with r drawn from a
            // band of ten integers per paper (0–9, 10–19, up to 80–89); r = 15 gives about 8058.3,
            // and the paper is placed 75 higher.
            var top1 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(0, 10)) / 100) + 5840 - 165;
            var top2 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(10, 20)) / 100) + 5840 -
                      165;
            var top3 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(20, 30)) / 100) + 5840 -
                      165;
            var top4 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(30, 40)) / 100) + 5840 -
                      165;
            var top5 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(40, 50)) / 100) + 5840 -
                      165;
            var top6 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(50, 60)) / 100) + 5840 -
                      165;
            var top7 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(60, 70)) / 100) + 5840 -
                      165;
            var top8 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(70, 80)) / 100) + 5840 -
                      165;
            var top9 = ((9765 - 8335) / ((float)9 / 100)) * ((float)Convert.ToDouble(UnityEngine.Random.Range(80, 90)) / 100) + 5840 -
                      165;

            // (9065 - 8550) / 2 is integer division, giving 257; Random.Range(k, k + 1) with int
            // bounds returns k, so these values are fixed: paper1 is 8545, paper2 8802, up to
            // paper9 at 10601.
            var paper1 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(0, 1)) + 8545;
            var paper2 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(1, 2)) + 8545;
            var paper3 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(2, 3)) + 8545;
            var paper4 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(3, 4)) + 8545;
            var paper5 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(4, 5)) + 8545;
            var paper6 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(5, 6)) + 8545;
            var paper7 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(6, 7)) + 8545;
            var paper8 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(7, 8)) + 8545;
            var paper9 = ((9065 - 8550) / 2) * Convert.ToDouble(UnityEngine.Random.Range(8, 9)) + 8545;

            // Each side value is 622.5 times an integer from 0 to 4 plus 1055, so it is one of
            // 1055, 1677.5, 2300, 2922.5 or 3545.
            var side1 = ((3680 - 1190) / (float)4) * Convert.ToDouble(UnityEngine.Random.Range(0, 5)) + 1190 - 135;
            var side2 = ((3680 - 1190) / (float)4) * Convert.ToDouble(UnityEngine.Random.Range(0, 5)) + 1190 - 135;
            var side3 = ((3680 - 1190) / (float)4) * Convert.ToDouble(UnityEngine.Random.Range(0, 5)) + 1190 - 135;

            //Right
            papers[0].transform.position = new Vector2((float)paper1, (float)top1 + 75);
            papers[1].transform.position = new Vector2((float)paper2, (float)top2 + 75);
            papers[2].transform.position = new Vector2((float)paper3, (float)top3 + 75);
            //Middle
            papers[3].transform.position = new Vector2((float)paper4, (float)top4 + 75);
            // Nine papers are placed, so papers needs at least nine entries.
            papers[4].transform.position = new Vector2((float)paper5, (float)top5 + 75);
            papers[5].transform.position = new Vector2((float)paper6, (float)top6 + 75);
            //Left
            papers[6].transform.position = new Vector2((float)paper7, (float)top7 + 75);
            papers[7].transform.position = new Vector2((float)paper8, (float)top8 + 75);
            papers[8].transform.position = new Vector2((float)paper9, (float)top9 + 75);

            // Only the first three boxes are moved here; boxes[3] keeps its position.
            boxes[0].transform.position = new Vector2((float)side1, 480.05f);
            boxes[1].transform.position = new Vector2((float)side2, 480.05f);
            boxes[2].transform.position = new Vector2((float)side3, 480.05f);
        }


        /// <summary>
        /// While a box is dragged, its x follows the clamped cursor; its y is the clamped cursor y
        /// plus 0.7 times the gap between the box and the raw cursor y read this frame.
        /// </summary>
        private void Update()
        {
            if (draggingBox)
            {
                posX = dragItemRct.transform.position.x;
                posY = dragItemRct.transform.position.y;

                Vector2 pos = Input.mousePosition;
                if (GamepadCursor.IGamepadCursor.IsGamepadConnected)
                    pos = gamepadCursor.CurrentPos;
                
                var vec = ClampedDrag(pos);
                // The y offset is taken from the same cursor position that drives the drag.
                dragItemRct.transform.position = new Vector2(vec.x, vec.y + ((posY - pos.y) * (float).7));
                
            }
        }


        /// <summary>
        /// Only the four boxes start a drag; other objects are ignored. With a gamepad driving the
        /// cursor and a shelf already active, that shelf joins the overlap list so ReleaseShelf
        /// keeps it.
        /// </summary>
        public void PickUpBox(GameObject item)
        {
            if (item == boxes[0] || item == boxes[1] || item == boxes[2] || item == boxes[3])
            {
                posX = item.transform.position.x;
                posY = item.transform.position.y;
                draggingBox = true;
                dragItemRct = item.GetComponent<RectTransform>();
                if (activeShelf != null && GamepadCursor.IGamepadCursor.IsGamepadConnected && !gamepadCursor.MouseControlled)
                {
                    gamepadCursor.overlappingObjs.Add(activeShelf);
                }
            }
        }

        /// <summary>
        /// A box dropped over a shelf is checked through SetShelvesActive; otherwise
        /// DragDrop.Release handles it. With a gamepad connected, the shelf path also needs the
        /// mouse to be in control.
        /// </summary>
        public void ReleaseBox(GameObject item)
        {
            if (!GamepadCursor.IGamepadCursor.IsGamepadConnected)
            {
                if (activeShelf != null)
                    SetShelvesActive(item.transform.Find("TextPlaceholder").GetComponent<Text>().text);
                else
                    item.GetComponent<DragDrop>().Release();
            }
            else
            {
                if (activeShelf != null && gamepadCursor.MouseControlled)
                    SetShelvesActive(item.transform.Find("TextPlaceholder").GetComponent<Text>().text);
                else
                    item.GetComponent<DragDrop>().Release();
            }
        }


        /// <summary>
        /// Keeps the position on screen: on a 1920×1080 screen, (-20, 1200) becomes (0, 1080).
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 clampedPos = new(Mathf.Clamp(pos.x, 0, Screen.width),
                Mathf.Clamp(pos.y, 0, Screen.height));

            return clampedPos;
        }


        /// <summary>
        /// First shelf wins: further SetShelf calls are ignored until activeShelf is cleared. The
        /// highlight sprite comes from the DragDrop on the shelf's Background child.
        /// </summary>
        public void SetShelf(GameObject shelf)
        {
            if (activeShelf == null)
            {
                activeShelf = shelf;
                activeShelf.transform.Find("Background").GetComponent<Image>().sprite = activeShelf.transform.Find("Background").GetComponent<DragDrop>().spriteHighlighted;
            }
        }

        /// <summary>
        /// A shelf still in the gamepad overlap list stays active; otherwise it goes back to its
        /// stock sprite and is cleared.
        /// </summary>
        public void ReleaseShelf()
        {
            if (activeShelf != null && !gamepadCursor.overlappingObjs.Contains(activeShelf))
            {
                activeShelf.transform.Find("Background").GetComponent<Image>().sprite = activeShelf.transform.Find("Background").GetComponent<DragDrop>().spriteStock;
                activeShelf = null;
            }
        }

        /// <summary>
        /// Stops at the first paper whose first child text differs from its Box/TextPlaceholder
        /// text; only a full match completes the task.
        /// </summary>
        private void CheckCorrect()
        {
            var allCorrect = true;

            foreach (var t in papers)
                if (t.transform.GetChild(0).GetComponent<Text>().text !=
                    t.transform.Find("Box").Find("TextPlaceholder").GetComponent<Text>().text)
                {
                    allCorrect = false;
                    break;
                }

            if (allCorrect) _task.CompleteTask();
        }

        /// <summary>
        /// When the dropped label differs from the shelf's second child text, one random shelf may
        /// fade. If no shelf is above 0.99 alpha, all three are first made opaque. Then a random
        /// index is tried and faded only if it is above 0.999, so picking an already faded shelf
        /// fades nothing. Whatever the label, the shelf is then moved to a fixed spot and released,
        /// and the gamepad overlap list is reset to the nine papers.
        /// </summary>
        private void SetShelvesActive(string box)
        {
            if (box != activeShelf.transform.GetChild(1).GetComponent<Text>().text)
            {
                var reset = true;

                for (var i = 0; i < 3; i++)
                    if (shelves[i].GetComponent<CanvasGroup>().alpha > 0.99)
                    {
                        reset = false;
                        break;
                    }

                if (reset)
                    for (var i = 0; i < 3; i++)
                        shelves[i].GetComponent<CanvasGroup>().alpha = 1f;

                var index = UnityEngine.Random.Range(0, 3);
                if (shelves[index].GetComponent<CanvasGroup>().alpha > 0.999)
                {
                    LeanTween.alphaCanvas(shelves[index].GetComponent<CanvasGroup>(), 0f, 0.3f).setFrom(1);

                    DataManager.Instance.audioManager.PlaySFX(Enums.Sound.ToggleOff);
                    DataManager.Instance.audioManager.PlaySFX(Enums.Sound.ShelfPos, sfx[index]);

                    CheckCorrect();
                }
            }

            activeShelf.transform.position = new Vector2(3575, 3590);
            activeShelf = null;
            var newDevUpdateOverlappingObjs = new System.Collections.Generic.List<GameObject> { papers[0], papers[1], papers[2], papers[3], papers[4], papers[5], papers[6], papers[7], papers[8] };
            gamepadCursor.AddOverlapRemove(newDevUpdateOverlappingObjs);
        }

        public void OnGamepadConnected()
        {
        }

        /// <summary>
        /// Closing the panel returns every box and shelf to stock sprites; otherwise they are
        /// highlighted, as on opening.
        /// </summary>
        public void OnGamepadDisconnected(bool closingPanel)
        {
            if (closingPanel)
            {
                for (var i = 0; i < 4; i++)
                {
                    boxes[i].transform.Find("Background").GetComponent<Image>().sprite = boxes[i].GetComponent<DragDrop>().spriteStock;
                }
                for (var i = 0; i < 3; i++)
                {
                    shelves[i].transform.Find("Background").GetComponent<Image>().sprite = shelves[i].transform.Find("Background").GetComponent<DragDrop>().spriteStock;
                }
            }
            else
            {
                for (var i = 0; i < 4; i++)
                {
                    boxes[i].transform.Find("Background").GetComponent<Image>().sprite = boxes[i].GetComponent<DragDrop>().spriteHighlighted;
                }
                for (var i = 0; i < 3; i++)
                {
                    shelves[i].transform.Find("Background").GetComponent<Image>().sprite = shelves[i].transform.Find("Background").GetComponent<DragDrop>().spriteHighlighted;
                }
            }
        }
    }
}
