/*
 * A wire-connection puzzle panel: each node owns a wire, and dragging it by pointer or through the
 * gamepad helper onto the target of the same colour marks both ends as connected, while a wrong
 * colour starts a shake that scatters the wires and reshuffles the targets. OnEnable tints nodes
 * and targets, builds the red digit text and starts RandomizeBinary, which hands over to
 * StartShaking and then GenerateRandomSolution to lay the targets out. SelectNode or AcquireTarget
 * pick up a wire into dragItemRct, Update stretches and turns it toward the pointer each frame,
 * and ReleaseNode, or ReleaseTarget through CheckColorMatch, settles it. The shake flag is the
 * hand-off from the coroutines to FixedUpdate, and CheckWinCondition completes the task once all
 * nine isConnected flags are true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Implements the gamepad select-and-drop callbacks, so the GamepadTaskHelper drives the same
    /// pick-up and release methods as the pointer does.
    /// </summary>
    public class CalibrateLasers_IO : TaskPanel, GamepadTaskHelper.IGamepadTaskSelectAndDrop
    {
        /// <summary>The number of the ward room the panel stands in (shown in its header in local multiplayer).</summary>
        [SerializeField] private int SubRoomType;
        /// <summary>
        /// Indexed by position: colors[i] tints node i and wire i, and GenerateRandomSolution gives
        /// each target the colour of the index it draws, so a match is decided by equal colours.
        /// </summary>
        [SerializeField] private Color[] colors;
        /// <summary>
        /// A node's sibling index selects its wire, its wire rect, its symbol and its isConnected
        /// flag.
        /// </summary>
        [SerializeField] private GameObject[] nodes;
        [SerializeField] private Image[] nodesSymbols;
        /// <summary>
        /// GenerateRandomSolution reorders targets among their siblings; AcquireTarget picks a wire
        /// by a target's sibling index, while ReleaseNode picks its sprites and flag by its array
        /// index.
        /// </summary>
        [SerializeField] private GameObject[] targets;

        [SerializeField] private Image[] targetsSymbols;
        /// <summary>
        /// Slot 0 is the idle sprite, 1 the connected one and 2 the mismatch one; glowSprite is
        /// used with the same three indices.
        /// </summary>
        [SerializeField] private Sprite[] symbols;
        [SerializeField] private Sprite[] glowSprite;
        /// <summary>
        /// bgSprites[0] is the normal background and bgSprites[1] the one swapped in on the win.
        /// </summary>
        [SerializeField] private Sprite[] bgSprites;
        [SerializeField] private AudioClip[] sfx;

        /// <summary>
        /// Pool of sibling indices 0–8 that GenerateRandomSolution copies and then draws from
        /// without replacement.
        /// </summary>
        private List<int> numberList = new List<int>(new int[]
            { 0, 1, 2, 3, 4, 5, 6, 7, 8 });

        private GameObject activeNode;
        private GameObject activeTarget;
        [SerializeField] private Canvas canvas;
        [SerializeField] private float padding;
        [SerializeField] private RectTransform mainFrame;
        private float posX;
        private float posY;
        [SerializeField] private GameObject mouseAnchor;
        private RectTransform dragItemRct;
        [SerializeField] private GameObject[] wires;
        /// <summary>
        /// The loops here and in FixedUpdate index wires and wireRects with one counter, so both
        /// are expected to hold as many entries as nodes.
        /// </summary>
        private RectTransform[] wireRects;
        private GameObject wire;
        /// <summary>
        /// One flag per index 0–8; a match sets the flag at the node's index and the one at the
        /// target's array index, and both Update and CheckWinCondition test all nine.
        /// </summary>
        private bool[] isConnected = { false, false, false, false, false, false, false, false, false };
        private float angle;
        /// <summary>
        /// Set by StartShaking and consumed by the next FixedUpdate; SelectNode and AcquireTarget
        /// clear it so a pick-up cancels a scatter that has not run yet.
        /// </summary>
        private bool shake;
        /// <summary>
        /// The frame's local position captured in OnEnable; a picked-up wire is anchored here
        /// before it is stretched toward the pointer.
        /// </summary>
        private Vector2 frameHomePosVector;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        /// <summary>
        /// Digit groups: spaces are stripped, line breaks separate words and dashes split a word
        /// into pieces, each expected to hold only 0 and 1.
        /// </summary>
        [SerializeField] private string binaryText;
        [SerializeField] private TextMeshProUGUI randoText;

        [SerializeField] private TextMeshProUGUI headerText;

        /// <summary>
        /// True only during RandomizeBinary's one-second wait.
        /// </summary>
        private bool randomizing;

        protected override void OnEnable()
        {
            base.OnEnable();

            // The helper is only set up when a gamepad is connected; OnDisable tells it to
            // disconnect in every case.
            if (gamepadTaskHelper.IsConnected)
            {
                gamepadTaskHelper.InitTask(this);
            }

            AnalyticsManager.OnTutorial(Values.TUTORIAL_POWER_BEGINNER_BINARY);
            AnalyticsManager.OnTutorial(Values.TUTORIAL_POWER_BEGINNER_BINARY_START);
           
            // In local multiplayer the header joins R-W, the room number and PWR-BINARY, so room 2
            // reads R-W2-PWR-BINARY.
            if (LocalMultiplayerManager.isEnabled)
                headerText.text = "R-W" + (int)SubRoomType + "-" + "PWR-BINARY";
            else
                headerText.text = "";

            wireRects = new RectTransform[nodes.Length];

            for (int i = 0; i < wires.Length; i++)
            {
                wireRects[i] = wires[i].GetComponent<RectTransform>();
                wires[i].SetActive(false);
            }

            //initalizile 
            var x = 0;
            // At this point node and target tints both follow array order; GenerateRandomSolution
            // later recolours the targets.
            foreach (var node in nodes)
            {
                node.GetComponentInChildren<Image>().color = colors[x];
                x++;
            }

            var c = 0;
            foreach (var trgt in targets)
            {
                trgt.GetComponentInChildren<ParticleSystem>().startColor = colors[c];
                c++;
            }

            // Every node symbol starts idle: default sprites, collider off and particles paused.
            foreach (var img in nodesSymbols)
            {
                img.GetComponent<Image>().sprite = symbols[0];
                img.GetComponentInChildren<Image>().sprite = glowSprite[0];
                img.GetComponent<BoxCollider2D>().enabled = false;
                img.GetComponentInChildren<ParticleSystem>().Pause();
            }

            foreach (var img in targetsSymbols)
            {
                img.GetComponent<Image>().sprite = symbols[0];
            }

            // The panel's parent holds the background image; the first child is taken as the frame
            // that bounds drags and anchors wires.
            gameObject.transform.parent.GetComponent<Image>().sprite = bgSprites[0];
            mainFrame = gameObject.transform.GetChild(0).GetComponent<RectTransform>();
            frameHomePosVector = new Vector2(mainFrame.localPosition.x, mainFrame.localPosition.y);

            // Example: "10-01\n11" becomes "10-01 11", which splits into the words "10-01" and
            // "11".
            binaryText = binaryText.Replace(" ", "");
            binaryText = binaryText.Replace("\n", " ");

            randoText.text = "";
            string[] wordArray = binaryText.Split(' ');
            float x2 = 0;
            foreach (string word in wordArray)
            {
                foreach (string y in word.Split('-'))
                {
                    foreach (char c2 in y)
                    {
                        if (c2.ToString() != "-" && c2.ToString() != "0" && c2.ToString() != "1" && c2.ToString() != " ")
                            Debug.LogWarning("word is incorrect! " + word + ", " + y + ", " + c2);
                    }

                    // x2 counts whole words, so pieces of the first word are joined with no space
                    // and every later piece gets a leading one: the example gives red 10 and 01
                    // run together, then a space and red 11.
                    if (x2 != 0)
                        randoText.text += " ";
                    randoText.text += "<color=#FF1A1A>" + y + "</color>";
                }

                x2++;
            }

            shake = false;
            // RandomizeBinary waits a second and then starts the first shake, which is what lays
            // out the targets.
            StartCoroutine(RandomizeBinary());

            AnalyticsManager.OnTutorial(Values.TUTORIAL_POWER_BEGINNER_BINARY_END);
        }

        private void OnDisable()
        {
            gamepadTaskHelper.OnDisconnectGamepad();
        }

        private void Update()
        {
            // Once all nine flags are true, running coroutines are stopped and a shake is started,
            // and the drag tracking below is skipped for that frame.
            if (isConnected[0] == true && isConnected[1] == true && isConnected[2] == true && isConnected[3] == true &&
                isConnected[4] == true && isConnected[5] == true && isConnected[6] == true && isConnected[7] == true &&
                isConnected[8] == true)
            {
                StopAllCoroutines();
                StartCoroutine(StartShaking(3));
                return;
            }

            // While a wire is held from one end only, the pointer is turned into canvas units by
            // dividing by the scale factor; the wire rect's size becomes the clamped offset from
            // its anchor to the pointer, and it is turned by the pointer's angle less its current
            // z rotation.
            if (puzzleMode)
            {
                if (activeNode != null && activeTarget == null)
                {
                    posX = Input.mousePosition.x / canvas.scaleFactor;
                    posY = Input.mousePosition.y / canvas.scaleFactor;

                    dragItemRct.sizeDelta = ClampedDrag(new Vector2(posX - dragItemRct.localPosition.x,
                        posY - dragItemRct.localPosition.y));

                    Vector2 dir = ClampedDrag(new Vector3(posX, posY));

                    angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    wires[activeNode.transform.GetSiblingIndex()].gameObject.transform.rotation =
                        Quaternion.AngleAxis(angle
                                             -
                                             dragItemRct.rotation.eulerAngles.z
                            , Vector3.forward);
                }
                else if (activeNode == null && activeTarget != null)
                {
                    posX = Input.mousePosition.x / canvas.scaleFactor;
                    posY = Input.mousePosition.y / canvas.scaleFactor;

                    // From a target the offset is reversed and 180 degrees more is subtracted than
                    // in the node case.
                    dragItemRct.sizeDelta = ClampedDrag(new Vector2(dragItemRct.localPosition.x - posX,
                        dragItemRct.localPosition.y - posY));
                    Vector2 dir = ClampedDrag(new Vector3(posX, posY));

                    angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                    wires[activeTarget.transform.GetSiblingIndex()].gameObject.transform.rotation =
                        Quaternion.AngleAxis(angle
                                             -
                                             dragItemRct.rotation.eulerAngles.z - 180f
                            , Vector3.forward);
                }
            }
        }

        private void FixedUpdate()
        {
            if (!shake)
                return;

            // Cleared first so that one StartShaking call scatters the wires only once.
            shake = false;

            // dragItemRct is only assigned in SelectNode or AcquireTarget: the opening's shake comes
            // before any pick-up.
            if (dragItemRct != null)
                dragItemRct.localPosition = frameHomePosVector;

            // Each wire is hidden and dropped within one unit of its parent's origin at a random
            // angle from 0 to 360 degrees.
            for (int i = 0; i < wireRects.Length; i++)
            {
                wires[i].SetActive(false);

                wireRects[i].localPosition = new Vector2(
                    Random.Range(-1f, 1f), //x
                    Random.Range(-1f, 1f) //y
                );

                wireRects[i].rotation =
                    Quaternion.AngleAxis(Random.Range(0f, 360f)
                        , Vector3.forward);
            }
        }

        /// <summary>
        /// Returns the input unchanged when it lies within half the frame width less padding from
        /// the frame's position: with an 800-wide frame and padding 50 the limit is 350, so a point
        /// 300 away comes back as it is.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            Vector2 _targetPoint;

            Vector2 _size = mainFrame.sizeDelta / 2;

            if (Vector2.Distance(new Vector2(pos.x, pos.y), mainFrame.position) <= _size.x - padding)
                _targetPoint = pos; //Target within bounds
            else // Clamp 
            {
                // A farther point is replaced by one built from the frame's half width and half
                // height around the frame's position, at the angle Atan2 gives for the input.
                float _angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
                _targetPoint = new Vector2(_size.x * Mathf.Cos(_angle) + mainFrame.position.x,
                    _size.y * Mathf.Sin(_angle) + mainFrame.position.y);
            }

            return _targetPoint;
        }

        /// <summary>
        /// Gives each target a distinct index from 0–8, moves it to that sibling position, colours
        /// its particles and image with colors[index], and places it on a circle whose radius is a
        /// third of the frame height.
        /// </summary>
        private void GenerateRandomSolution()
        {
            var tempNum = new List<int>(numberList);

            var o = 4;
            foreach (var trgt in targets)
            {
                int rand = UnityEngine.Random.Range(0, tempNum.Count);
                var a = tempNum[rand];
                trgt.transform.SetSiblingIndex(a);

                tempNum.RemoveAt(rand);
                // Sorting keeps the rest of the pool in ascending order after each removal.
                tempNum.Sort();

                trgt.GetComponentInChildren<ParticleSystem>().startColor = colors[a];
                Debug.LogWarning("target color " + a + " = " + colors[a]);
                trgt.GetComponent<Image>().color = colors[a];
                // The angle in radians is o·2π/n, where n is the pool size after this draw and o
                // starts at 4: with nine targets the first has n = 8, giving π, so on a frame 600
                // high it sits at (−200, 0).
                trgt.GetComponent<RectTransform>().localPosition = new Vector2(
                    Mathf.Cos(o * ((360f / tempNum.Count) / 180) * Mathf.PI) * (mainFrame.rect.height / 3),
                    Mathf.Sin(o * ((360f / tempNum.Count) / 180) * Mathf.PI) * (mainFrame.rect.height / 3));

                Debug.LogWarning(a + "   -   " + o + "  " + tempNum.Count + "  " + (Mathf.Cos(o * ((360f / tempNum.Count) / 180) * Mathf.PI)
                    * (mainFrame.rect.height / 3)) + "  " + (Mathf.Sin(o * ((360f / tempNum.Count) / 180) * Mathf.PI)
                    * (mainFrame.rect.height / 3)));

                o++;
            }

            var k = 0;
            // Wires are recoloured in array order, inactive children included.
            foreach (var wrd in wires)
            {
                wrd.GetComponentInChildren<Image>(true).color = colors[k];
                k++;
            }
        }

        /// <summary>
        /// Starts a drag from a node: takes the wire at the node's sibling index, puts it at the
        /// frame's home position, turns it toward the node less 90 degrees and shows it, after
        /// which Update follows the pointer.
        /// </summary>
        public void SelectNode(GameObject node)
        {
            activeNode = node;
            shake = false;

            dragItemRct = wireRects[activeNode.transform.GetSiblingIndex()];
            dragItemRct.localPosition = frameHomePosVector;
            Vector3 dir = (node.transform.position - dragItemRct.position).normalized;
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            dragItemRct.rotation = Quaternion.AngleAxis(angle - 90
                , Vector3.forward);

            wires[activeNode.transform.GetSiblingIndex()].SetActive(true);
        }

        public void ReleaseNode()
        {
            // A target is only set here if AcquireTarget ran while the node was held; otherwise
            // the wire is just hidden.
            if (activeTarget != null)
            {
                var _nodeId = activeNode.transform.GetSiblingIndex();
                var _targetId = System.Array.IndexOf(targets, activeTarget);

                // Colours are compared exactly; both sides are set from entries of the same colors
                // array.
                if (activeNode.GetComponent<Image>().color == activeTarget.GetComponent<Image>().color)
                {
                    // On a match the wire rect is moved onto the target's local position and
                    // rotation and then hidden.
                    wire = wires[_nodeId];
                    wire.transform.SetAsLastSibling();

                    wireRects[_nodeId].localPosition = activeTarget.GetComponent<RectTransform>().localPosition;
                    wireRects[_nodeId].rotation = activeTarget.GetComponent<RectTransform>().rotation;
                    wireRects[_nodeId].SetAsFirstSibling();

                    wires[_nodeId].SetActive(false);

                    nodesSymbols[_nodeId].GetComponent<Image>().sprite = symbols[1];
                    nodesSymbols[_nodeId].GetComponentInChildren<Image>().sprite = glowSprite[1];

                    nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().startSize = 120;
                    nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().Play();
                    nodesSymbols[_nodeId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                    Debug.Log("Green Node = " + activeNode.transform.GetSiblingIndex() + " - Purple Node = " +
                              activeTarget.transform.GetSiblingIndex());

                    targets[_targetId].GetComponent<Image>().sprite = symbols[1];
                    targets[_targetId].GetComponentInChildren<Image>().sprite = glowSprite[1];
                    targets[_targetId].GetComponentInChildren<ParticleSystem>().startSize = 120;
                    targets[_targetId].GetComponentInChildren<ParticleSystem>().Play();
                    targets[_targetId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                    // Two flags are set, at the node's sibling index and at the target's array
                    // index, and these may be the same slot.
                    isConnected[_nodeId] = true;
                    isConnected[_targetId] = true;

                    activeNode.SetActive(false);
                    activeTarget.SetActive(false);

                    CheckWinCondition();
                }
                else
                {
                    // On a mismatch both ends show the error sprite with larger particles, and the
                    // shake scatters the wires and reshuffles the targets a second later.
                    Debug.LogWarning("Color does not match");
                    wires[_nodeId].SetActive(false);

                    nodesSymbols[_nodeId].GetComponent<Image>().sprite = symbols[2];
                    nodesSymbols[_nodeId].GetComponentInChildren<Image>().sprite = glowSprite[2];
                    nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().startSize = 140;
                    nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().Play();
                    nodesSymbols[_nodeId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                    targets[_targetId].GetComponent<Image>().sprite = symbols[2];
                    targets[_targetId].GetComponentInChildren<Image>().sprite = glowSprite[2];
                    targets[_targetId].GetComponentInChildren<ParticleSystem>().startSize = 140;
                    targets[_targetId].GetComponentInChildren<ParticleSystem>().Play();
                    targets[_targetId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                    StartCoroutine(StartShaking(3));
                }
            }
            else
            {
                wires[activeNode.transform.GetSiblingIndex()].SetActive(false);
            }

            // Both ends are cleared in every case, which stops Update's drag tracking.
            activeNode = null;
            activeTarget = null;
        }

        /// <summary>
        /// The drop path ReleaseTarget uses: equal colours get the same marking as ReleaseNode's
        /// match but leave the wire rect where it is, while a mismatch only swaps the wire's sprite
        /// for the error one and starts no shake.
        /// </summary>
        void CheckColorMatch(GameObject _at, GameObject _an)
        {
            var _targetId = System.Array.IndexOf(targets, _at);
            var _nodeId = _an.transform.GetSiblingIndex();

            if (_at.GetComponent<Image>().color == _an.GetComponent<Image>().color)
            {
                wire = wires[_nodeId];

                wire.transform.SetAsLastSibling();

                nodesSymbols[_nodeId].GetComponent<Image>().sprite = symbols[1];
                nodesSymbols[_nodeId].GetComponentInChildren<Image>().sprite = glowSprite[1];

                nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().startSize = 120;
                nodesSymbols[_nodeId].GetComponentInChildren<ParticleSystem>().Play();
                nodesSymbols[_nodeId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                Debug.Log("GreenNode = " + _an.transform.GetSiblingIndex() + " - Purple Node = " +
                          _at.transform.GetSiblingIndex());

                targets[_targetId].GetComponent<Image>().sprite = symbols[1];
                targets[_targetId].GetComponentInChildren<Image>().sprite = glowSprite[1];
                targets[_targetId].GetComponentInChildren<ParticleSystem>().startSize = 120;
                targets[_targetId].GetComponentInChildren<ParticleSystem>().Play();
                targets[_targetId].GetComponent<AudioSource>().PlayOneShot(sfx[0]);

                isConnected[_nodeId] = true;
                isConnected[_targetId] = true;

                _an.SetActive(false);
                _at.SetActive(false);

                CheckWinCondition();
            }
            else
            {
                wires[_nodeId].GetComponentInChildren<Image>().sprite = symbols[2];

                Debug.Log("It doesn't match!");
            }
        }

        /// <summary>
        /// Completes the task and swaps in bgSprites[1] only when every isConnected flag is true;
        /// ReleaseNode and CheckColorMatch call it after each match.
        /// </summary>
        private void CheckWinCondition()
        {
            var _isConnected = true;

            foreach (var connected in isConnected)
            {
                if (connected != true)
                    _isConnected = false;
            }

            if (_isConnected)
            {
                OnTaskCompleted();

                gameObject.transform.parent.GetComponent<Image>().sprite = bgSprites[1];
            }
        }

        /// <summary>
        /// Mirror of SelectNode from the target end: the wire is the one at the target's current
        /// sibling index, and it is turned by +90 degrees instead of −90.
        /// </summary>
        public void AcquireTarget(GameObject target)
        {
            activeTarget = target;
            shake = false;

            dragItemRct = wireRects[activeTarget.transform.GetSiblingIndex()];
            dragItemRct.localPosition = frameHomePosVector;
            Vector3 dir = (target.transform.position - dragItemRct.position)
                .normalized;
            angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

            dragItemRct.rotation = Quaternion.AngleAxis(
                angle + 90
                , Vector3.forward);
            wires[activeTarget.transform.GetSiblingIndex()].SetActive(true);
        }

        public void ReleaseTarget()
        {
            // The mirror of ReleaseNode for a wire dragged from a target onto a node.
            if (activeTarget == null)
                return;
            wires[activeTarget.transform.GetSiblingIndex()].SetActive(false);
            if (activeNode != null)
                CheckColorMatch(activeTarget, activeNode);

            activeNode = null;
            activeTarget = null;
        }

        /// <summary>
        /// Flags a scatter for the next FixedUpdate, then after one second restores the normal
        /// background and lays out a new solution.
        /// </summary>
        private IEnumerator StartShaking(float time)
        {
            shake = true;

            yield return new WaitForSeconds(1);
            gameObject.transform.parent.GetComponent<Image>().sprite = bgSprites[0];
            GenerateRandomSolution();
        }


        /// <summary>
        /// Hides every word of the digit text, waits one second, then runs the first shake.
        /// </summary>
        private IEnumerator RandomizeBinary()
        {
            randomizing = true;
            randoText.maxVisibleWords = 0;
            yield return new WaitForSeconds(1f);
            randomizing = false;
            StartCoroutine(StartShaking(3f));
        }

        /// <summary>
        /// Equal indices mean the pick is on a node, which starts a node drag; otherwise the object
        /// is treated as a target.
        /// </summary>
        public void OnGamepadSelect(GameObject drop, int selectIndex, int dropIndex)
        {
            if (selectIndex == dropIndex)
            {
                SelectNode(drop);
            }
            else
            {
                AcquireTarget(drop);
            }
        }
        public void OnGamepadDrop(bool validDrop)
        {
            if (validDrop)
            {
                // OnGamepadDrop only gets called when on a node/target of the same color.
                // so we can just release the regardless of whether it is over a target or node 
                if (activeTarget != null)
                {
                    ReleaseTarget();
                }
                else
                {
                    ReleaseNode();
                }
            }
        }
        
        /// <summary>
        /// Once the quit has been confirmed the panel closes; otherwise any held wire is released
        /// and a shake resets the layout.
        /// </summary>
        public void OnGamepadDisconnect()
        {
            if (QuitConfirmed)
            {
                Close();
            }
            else
            {
                ReleaseNode();
                ReleaseTarget();
                StartCoroutine(StartShaking(3));
            }
        }
    }
}
