/*
 * Runs a wire-connecting puzzle between five nodes and five targets. OnEnable gives each node, its
 * target and its button the same symbol, picked at random from symbols, and colours the wires and
 * nodes from colors. SelectNode starts a drag by claiming a wire, and Update then stretches and
 * rotates that wire between the dragged node and the clamped pointer or gamepad position on every
 * frame. CheckColorMatch records a connection in isConnected when the node's material matches the
 * target acquired through AcquireTarget; ReleaseNode and the gamepad callbacks undo drags that did
 * not connect. These methods all share the fields activeNode, activeTarget, wire, wireRect and
 * dragItemRct, and the task completes once all five isConnected flags are true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// The gamepad callbacks send a gamepad drag through the same SelectNode and ReleaseNode path
    /// that the mouse uses.
    /// </summary>
    public class RerouteConnections_IO : TaskPanel, GamepadTaskHelper.IGamepadTaskSelectAndDrop
    {
        /// <summary>
        /// Alpha given to every button image, so the buttons look faded; it is applied again after
        /// each release or connection.
        /// </summary>
        private const float BUTTON_COLOUR_ALPHA = 0.3f;
        [SerializeField]
        private Color[] colors;
        [SerializeField]
        private GameObject[] nodes;
        [SerializeField]
        private Image[] nodesSymbols;
        [SerializeField]
        private GameObject[] targets;
        [SerializeField]
        private Image[] buttonsImage;
        [SerializeField]
        private Image[] targetsSymbols;
        [SerializeField]
        private Sprite[] symbols;
        [SerializeField]
        private AudioClip[] sfx;
        /// <summary>
        /// Indices into symbols chosen on enable; entry i is the symbol shown by node i, target i
        /// and button i, and GenerateRandomSolution reads it again.
        /// </summary>
        private List<int> numberList = new List<int>();
        /// <summary>
        /// Node being dragged; cleared to null when the drag ends or the node connects.
        /// </summary>
        private GameObject activeNode;
        /// <summary>
        /// Target that CheckColorMatch tests the node against; set and cleared by AcquireTarget and
        /// ReleaseTarget.
        /// </summary>
        private GameObject activeTarget;
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private float padding;
        [SerializeField]
        private RectTransform mainFrame;
        /// <summary>
        /// Half of the frame's width and height, recomputed on each enable.
        /// </summary>
        private float posX;
        private float posY;
        [SerializeField]
        private GameObject mouseAnchor;
        /// <summary>
        /// RectTransform of the dragged node; while it is non-null, Update moves the node and its
        /// wire on every frame.
        /// </summary>
        private RectTransform dragItemRct;
        private GameObject Wire
        {
            get => this.wire;
            set {}
        }
        [SerializeField]
        private GameObject[] wires;
        /// <summary>
        /// Parallel to wires and filled in OnEnable, so that ReleaseNode can reset each wire's
        /// rotation.
        /// </summary>
        private RectTransform[] wireRects;
        /// <summary>
        /// One flag per connection, indexed by the position in nodes that CheckColorMatch matched;
        /// it always holds five entries, whatever the length of wires.
        /// </summary>
        private bool[] isConnected;
        private float angle;
        private bool shake;
        private Vector2 frameHomePosVector;
        [SerializeField]
        private GamepadTaskHelper gamepadTaskHelper;
        /// <summary>
        /// Wire being drawn for the current drag; null when no drag is in progress.
        /// </summary>
        private GameObject wire;
        private RectTransform wireRect;

        protected override void Awake()
        {
            base.Awake();
            // Five slots, one for each of the five symbol pairs picked in OnEnable.
            this.isConnected = new bool[5];
            // Only sized here; Awake runs before OnEnable, which fills it.
            this.wireRects = new RectTransform[this.wires.Length];
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Wire i takes colour i, so colors needs at least as many entries as there are wires
            // and nodes.
            for (var index = 0; index < this.wires.Length; ++index)
            {
                this.wireRects[index] = this.wires[index].GetComponent<RectTransform>();
                this.wires[index].GetComponent<Image>().color = this.colors[index];
            }
            // Picks five distinct symbols by retrying on duplicates. symbols must hold at least
            // five sprites or this loop never ends; numberList is cleared first, so each enable
            // picks from all of them.
            this.numberList.Clear();
            var nodeNumber = 0;
            while (nodeNumber < 5)
            {
                var symbolIndex = Random.Range(0, symbols.Length);
                if (this.numberList.Contains(symbolIndex))
                    continue;
                this.numberList.Add(symbolIndex);
                // The same sprite goes to the node, the target and the button at this position,
                // which is how the player tells which node belongs to which target.
                this.nodesSymbols[nodeNumber].sprite = this.symbols[symbolIndex];
                this.targetsSymbols[nodeNumber].sprite = this.symbols[symbolIndex];
                this.buttonsImage[nodeNumber].sprite = this.symbols[symbolIndex];
                // Keeps the button's RGB and sets only its alpha.
                this.buttonsImage[nodeNumber].color = new Color(this.buttonsImage[nodeNumber].color.r, this.buttonsImage[nodeNumber].color.g, this.buttonsImage[nodeNumber].color.b, BUTTON_COLOUR_ALPHA);
                nodeNumber++;
            }
            // Replaces the inspector values of canvas and mainFrame with this object's own
            // components.
            this.canvas = this.GetComponent<Canvas>();
            for (var index = 0; index < this.nodes.Length; ++index)
                this.nodes[index].gameObject.GetComponent<RawImage>().color = this.colors[index];
            this.mainFrame = this.GetComponent<RectTransform>();
            // Example: a 800x600 frame gives posX 400 and posY 300.
            this.posY = this.mainFrame.sizeDelta.y * 0.5f;
            this.posX = this.mainFrame.sizeDelta.x * 0.5f;
            this.frameHomePosVector = new Vector2(this.mouseAnchor.transform.position.x - this.posX, this.mouseAnchor.transform.position.y - this.posY);
        }

        private void Update()
        {
            if (this.dragItemRct != null)
            {
                // With a gamepad, the node takes the helper's DragPosition unclamped while the
                // wire end is clamped; with a mouse, both take the clamped mouse position.
                this.dragItemRct.localPosition = this.gamepadTaskHelper.CurrentlyUsingGamepad() ? this.gamepadTaskHelper.DragPosition : this.ClampedDrag(this.mousePosition);
                this.wireRect.localPosition = this.gamepadTaskHelper.CurrentlyUsingGamepad()
                    ? this.ClampedDrag(this.gamepadTaskHelper.DragPosition)
                    : this.ClampedDrag(this.mousePosition);
                // The wire's height becomes the world distance from its pivot to the node, so it
                // grows or shrinks to reach the node.
                this.wireRect.sizeDelta = new Vector2(this.wireRect.sizeDelta.x, Vector3.Distance(this.dragItemRct.position, this.wireRect.position));
                // Angle in radians from the node to the wire end. 57.29578 converts it to degrees,
                // and the −90 lines up the wire's vertical length axis. Example: an end directly
                // above the node gives atan2(+, 0) = π/2, so 90 − 90 = 0 and the wire stays
                // upright.
                this.angle = Mathf.Atan2(this.wireRect.localPosition.y - this.dragItemRct.localPosition.y, this.wireRect.localPosition.x - this.dragItemRct.localPosition.x);
                this.wireRect.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 57.29578f * this.angle - 90f));
            }
            if (!this.shake)
                return;
            this.StartShaking(0.1f);
            // While shake is set, the z rotation moves 60% of the way toward 2.5 degrees on each
            // frame.
            this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, Mathf.Lerp(this.transform.localEulerAngles.z, 2.5f, 0.6f));
        }

        private void FixedUpdate()
        {
            // Each physics step pulls the rotation 90% of the way back to zero.
            this.transform.localEulerAngles = Vector3.Lerp(this.transform.localEulerAngles, Vector3.zero, 0.9f);
            // A remaining offset under 0.01 degrees is left alone; anything larger snaps straight
            // to identity.
            if (Quaternion.Angle(this.transform.localRotation, Quaternion.identity) < 0.009999999776482582)
                return;
            this.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Turns a screen position into an offset in screen pixels from the panel's screen
        /// position. Only corner regions, where two bounds are passed at once, are pinned. The
        /// bounds use the full sizeDelta times canvas.scaleFactor, minus padding. Example: width
        /// 400, scale 1, padding 20, panel at screen x 500: pastRight is true for x &gt; 880, and
        /// if the pointer is also past the top, x is returned as 380.
        /// </summary>
        private Vector2 ClampedDrag(Vector3 pos)
        {
            var position = this.canvas.worldCamera.WorldToScreenPoint(this.xform.position);
            // Copies the panel's depth so the subtraction in the return leaves z at zero.
            pos.z = position.z;
            var pastRight = pos.x > (this.mainFrame.sizeDelta.x * this.canvas.scaleFactor + (double)position.x) - padding;
            var pastLeft = pos.x < (-this.mainFrame.sizeDelta.x * this.canvas.scaleFactor + (double)position.x) + padding;
            var pastTop = pos.y > (this.mainFrame.sizeDelta.y * this.canvas.scaleFactor + (double)position.y) - padding;
            var pastBottom = pos.y < (-this.mainFrame.sizeDelta.y * this.canvas.scaleFactor + (double)position.y) + padding;
            if (pastRight && (pastTop || pastBottom))
                return new Vector2((this.mainFrame.sizeDelta.x - padding) * this.canvas.scaleFactor, pos.y - position.y);
            if (pastLeft && (pastTop || pastBottom))
                return new Vector2((-this.mainFrame.sizeDelta.x + padding) * this.canvas.scaleFactor, pos.y - position.y);
            if (pastTop && (pastRight || pastLeft))
                return new Vector2(pos.x - position.x, (this.mainFrame.sizeDelta.y - padding) * this.canvas.scaleFactor);
            // Bottom corners pin y to the lower bound; every other position is returned as the raw
            // offset from the panel.
            return !pastBottom || !(pastRight || pastLeft) ? (Vector2)(pos - position) : new Vector2(pos.x - position.x, (-this.mainFrame.sizeDelta.y + padding) * this.canvas.scaleFactor);
        }

        /// <summary>
        /// Pairs each of the five symbols with a node whose index differs from the symbol's index
        /// and has not been used yet, then asks the target showing that symbol to GenerateNode with
        /// that node.
        /// </summary>
        private void GenerateRandomSolution()
        {
            var searched = false;
            if (!searched)
            {
                for (var index = 0; index < 8 && !this.numberList.Contains(index); ++index)
                {
                    if (index == 7)
                    {
                        index = 0;
                        searched = true;
                    }
                }
            }
            var symbolIndex = 0;
            var nodeIndex = 0;
            var usedNodes = new List<int>();
            for (var pairIndex = 0; pairIndex < 5; ++pairIndex)
            {
                // Steps nodeIndex cyclically through 0 to 4 until it is neither the symbol index
                // nor already used. Example: numberList[0] = 0 with nodeIndex 0 moves on to node
                // 1.
                while (this.numberList[symbolIndex] == nodeIndex || usedNodes.Contains(nodeIndex))
                {
                    if (nodeIndex == 4)
                        nodeIndex = 0;
                    else
                        ++nodeIndex;
                }
                var targetTaken = false;
                for (var targetIndex = 0; targetIndex < this.targets.Length; ++targetIndex)
                {
                    // A target qualifies when it shows this symbol and its first child is
                    // inactive, meaning no node is placed on it yet.
                    if (targetsSymbols[targetIndex].sprite == this.symbols[this.numberList[symbolIndex]] && this.targets[targetIndex].transform.GetChild(0).gameObject.activeSelf == false)
                    {
                        this.targets[targetIndex].gameObject.GetComponent<RerouteConnections_Target>().GenerateNode(this.nodes[nodeIndex], pairIndex);
                        break;
                    }
                    if (targetsSymbols[targetIndex].sprite == this.symbols[this.numberList[symbolIndex]] && this.targets[targetIndex].transform.GetChild(0).gameObject.activeSelf)
                        targetTaken = true;
                    // If the only target with this symbol already has an active child, generation
                    // starts over from the beginning once the last target has been checked.
                    if (targetIndex == this.targets.Length - 1 && targetTaken)
                    {
                        GenerateRandomSolution();
                        return;
                    }
                }
                ++symbolIndex;
                ++nodeIndex;
                // nodeIndex was just incremented, so nodeIndex − 1 is the node this pair used.
                usedNodes.Add(nodeIndex - 1);
            }
        }

        /// <summary>
        /// Starts a drag on node. It claims the first inactive wire, places it at the pointer and
        /// colours it with that wire's colors entry. If every wire is active, it reuses the last
        /// wire and colours it like the node.
        /// </summary>
        public void SelectNode(GameObject node)
        {
            this.activeNode = node;
            this.dragItemRct = this.activeNode.GetComponent<RectTransform>();
            for (var index = 0; index < this.wires.Length; ++index)
            {
                if (this.wires[index].activeSelf == false)
                {
                    DisableRaycastInChildren(this.xform, true);
                    this.wire = this.wires[index];
                    this.wire.GetComponent<RectTransform>().position = this.mousePosition;
                    this.wire.GetComponent<Image>().color = this.colors[index];
                    this.wire.SetActive(true);
                    this.wireRect = this.wire.GetComponent<RectTransform>();
                    break;
                }
                // Reached only when every wire before the last was active, because an inactive one
                // breaks out of the loop above.
                if (this.wires.Length - 1 == index && this.wires[index].activeSelf)
                {
                    DisableRaycastInChildren(this.xform, true);
                    this.wire = this.wires[index];
                    this.wire.GetComponent<RectTransform>().position = this.mousePosition;
                    this.wire.GetComponent<Image>().color = this.activeNode.GetComponent<RawImage>().color;
                    this.wireRect = this.wire.GetComponent<RectTransform>();
                }
            }
            // Tests the node against whatever target is acquired right now; with no target, this
            // only plays the second clip and returns the node to its local origin.
            this.CheckColorMatch(this.activeTarget, this.activeNode);
        }

        /// <summary>
        /// Ends a drag. If the current wire's slot is not connected, the wire is hidden, the node
        /// goes home and the matching target is deactivated. All symbol and button alphas are
        /// restored afterwards, and the win condition is checked.
        /// </summary>
        public void ReleaseNode()
        {
            for (var index = 0; index < this.wires.Length; ++index)
            {
                // Rotation is reset on every wire, connected or not, as the loop passes.
                this.wireRects[index].localRotation = Quaternion.identity;
                // wire must be non-null here because Equals is called on it.
                if (this.wire.Equals(this.wires[index]) && !this.isConnected[index])
                {
                    this.wire.SetActive(false);
                    this.wire = this.wires[index];
                    if (this.activeNode != null)
                        this.activeNode.gameObject.transform.localPosition = new Vector2(0.0f, 0.0f);
                    if (this.activeTarget != null)
                    {
                        this.activeTarget.transform.GetChild(0).gameObject.SetActive(false);
                        this.activeTarget.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
                    }
                    else
                        for (var targetIndex = 0; targetIndex < this.targets.Length; ++targetIndex)
                        {
                            // With no acquired target, any target whose visible child has the
                            // node's colour is cleared instead.
                            if (this.targets[targetIndex].transform.GetChild(0).gameObject.activeSelf && this.targets[targetIndex].transform.GetChild(0).GetComponent<RawImage>().color.Equals(this.activeNode.GetComponent<RawImage>().color))
                            {
                                this.targets[targetIndex].transform.GetChild(0).gameObject.SetActive(false);
                                this.targets[targetIndex].gameObject.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
                            }
                        }
                    DisableRaycastInChildren(this.xform, false);
                    this.activeNode = null;
                    break;
                }
                // Reached only when the current wire's slot is flagged as connected, because the
                // unconnected case breaks above; the flag is then cleared.
                if (this.wire.Equals(this.wires[index]))
                    this.isConnected[index] = false;
            }
            for (var index = 0; index < this.nodesSymbols.Length; ++index)
            {
                // Symbols go back to full opacity, and buttons go back to the faded alpha.
                this.nodesSymbols[index].color = new Color(this.nodesSymbols[index].color.r, this.nodesSymbols[index].color.g, this.nodesSymbols[index].color.b, 1f);
                this.buttonsImage[index].color = new Color(this.buttonsImage[index].color.r, this.buttonsImage[index].color.g, this.buttonsImage[index].color.b, BUTTON_COLOUR_ALPHA);
            }
            // A release ends the drag, so the node no longer follows the pointer; gamepad release
            // also clears the rest of the drag state here.
            if (this.gamepadTaskHelper.CurrentlyUsingGamepad())
            {
                this.wire.SetActive(false);
                if (this.activeNode != null)
                    this.activeNode.transform.localPosition = new Vector2(0.0f, 0.0f);
                this.wire = (GameObject)null;
                this.wireRect = (RectTransform)null;
                this.activeNode = (GameObject)null;
                this.activeTarget = (GameObject)null;
            }
            // Cleared for both mouse and gamepad, which stops Update from moving the node.
            this.dragItemRct = (RectTransform)null;
            this.CheckWinCondition();
        }

        /// <summary>
        /// A match needs the node's RawImage material to equal the material of an entry in nodes
        /// and that of the first RawImage found on the target or its children. The index of the
        /// first node entry with that material becomes the isConnected slot.
        /// </summary>
        private void CheckColorMatch(GameObject _at, GameObject _an)
        {
            if (_at != null && _an != null)
            {
                var nodeImage = _an.GetComponent<RawImage>();
                var targetImage = _at.GetComponentInChildren<RawImage>();
                for (var index = 0; index < this.nodes.Length; ++index)
                {
                    if (nodeImage.material == this.nodes[index].GetComponent<RawImage>().material && nodeImage.material == targetImage.material)
                    {
                        this.isConnected[index] = true;
                        // The wire stays active as the permanent line for this connection.
                        this.wire.SetActive(true);
                        _at.transform.GetChild(0).GetComponent<RawImage>().color = _an.GetComponent<RawImage>().color;
                        this.activeNode.transform.localPosition = new Vector2(0.0f, 0.0f);
                        _at.GetComponentInChildren<Animator>().SetTrigger("Activate");
                        _at = (GameObject)null;
                        this.activeNode = (GameObject)null;
                        this.activeTarget = (GameObject)null;
                        // All drag fields are cleared, so the next drag has to claim a fresh wire.
                        this.wire = (GameObject)null;
                        this.wireRect = (RectTransform)null;
                        AudioManager.PlaySFX(this.sfx[0], 1f, 1f);
                        for (var symbolIndex = 0; symbolIndex < this.nodesSymbols.Length; ++symbolIndex)
                        {
                            this.nodesSymbols[symbolIndex].color = new Color(this.nodesSymbols[symbolIndex].color.r, this.nodesSymbols[symbolIndex].color.g, this.nodesSymbols[symbolIndex].color.b, 1f);
                            this.buttonsImage[symbolIndex].color = new Color(this.buttonsImage[symbolIndex].color.r, this.buttonsImage[symbolIndex].color.g, this.buttonsImage[symbolIndex].color.b, BUTTON_COLOUR_ALPHA);
                        }
                        // The win condition is checked right after each new connection, not only
                        // on release.
                        this.CheckWinCondition();
                        break;
                    }
                }
            }
            // _an is the parameter and is never cleared, so whenever a node was passed the second
            // clip plays and the node returns to its origin, even after a match.
            if (!(_an != null))
                return;
            AudioManager.PlaySFX(this.sfx[1], 1f, 1f);
            _an.transform.localPosition = new Vector2(0.0f, 0.0f);
        }

        /// <summary>
        /// Completes the task only when every one of the five isConnected entries is true.
        /// </summary>
        private void CheckWinCondition()
        {
            var allConnected = true;
            foreach (var connected in this.isConnected)
            {
                if (!connected)
                {
                    allConnected = false;
                    break;
                }
            }
            if (allConnected == false)
                return;
            CompleteTask();
        }

        public void AcquireTarget(GameObject target) => this.activeTarget = target;

        public void ReleaseTarget() => this.activeTarget = (GameObject)null;

        /// <summary>
        /// Clears shake once time seconds have passed.
        /// </summary>
        private IEnumerator StartShaking(float time)
        {
            yield return new WaitForSeconds(time);
            this.shake = false;
        }

        /// <summary>
        /// Both indices are ignored; drop is treated as the node to drag.
        /// </summary>
        public void OnGamepadSelect(GameObject drop, int selectIndex, int dropIndex) => this.SelectNode(drop);

        /// <summary>
        /// A valid drop takes the normal release path. An invalid drop while using a gamepad undoes
        /// the drag without touching isConnected or checking for a win, and restores only the
        /// symbols' alpha.
        /// </summary>
        public void OnGamepadDrop(bool validDrop)
        {
            if (validDrop)
            {
                this.ReleaseNode();
            }
            else
            {
                if (!this.gamepadTaskHelper.CurrentlyUsingGamepad())
                    return;
                for (var index = 0; index < this.nodesSymbols.Length; ++index)
                    this.nodesSymbols[index].color = new Color(this.nodesSymbols[index].color.r, this.nodesSymbols[index].color.g, this.nodesSymbols[index].color.b, 1f);
                if (this.wire != null)
                    this.wire.SetActive(false);
                if (this.activeNode != null)
                    this.activeNode.transform.localPosition = new Vector2(0.0f, 0.0f);
                if (this.activeTarget != null)
                {
                    this.activeTarget.transform.GetChild(0).gameObject.SetActive(false);
                    this.activeTarget.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
                }
                else
                {
                    for (var index = 0; index < this.targets.Length; ++index)
                    {
                        // activeNode is dereferenced here, so this branch expects a node to be
                        // selected.
                        if (this.targets[index].transform.GetChild(0).gameObject.activeSelf && this.targets[index].transform.GetChild(0).GetComponent<RawImage>().color.Equals(this.activeNode.GetComponent<RawImage>().color))
                        {
                            this.targets[index].transform.GetChild(0).gameObject.SetActive(false);
                            this.targets[index].gameObject.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
                        }
                    }
                }
                // Clears every drag field, so Update stops drawing the wire.
                this.wire = (GameObject)null;
                this.wireRect = (RectTransform)null;
                this.activeNode = (GameObject)null;
                this.activeTarget = (GameObject)null;
                this.dragItemRct = (RectTransform)null;
            }
        }

        /// <summary>
        /// Hides the GameObject that holds canvas; disconnecting the gamepad shows it again.
        /// </summary>
        public void OnGamepadConnected() => this.canvas.gameObject.SetActive(false);

        /// <summary>
        /// Besides showing the canvas again, cancels any drag in progress the same way an invalid
        /// gamepad drop does.
        /// </summary>
        public void OnGamepadDisconnect()
        {
            this.canvas.gameObject.SetActive(true);
            if (this.wire != null)
                this.wire.SetActive(false);
            if (this.activeNode != null)
                this.activeNode.transform.localPosition = new Vector2(0.0f, 0.0f);
            if (this.activeTarget != null)
            {
                this.activeTarget.transform.GetChild(0).gameObject.SetActive(false);
                this.activeTarget.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
            }
            else
            {
                for (var index = 0; index < this.targets.Length; ++index)
                {
                    if (this.targets[index].transform.GetChild(0).gameObject.activeSelf && this.targets[index].transform.GetChild(0).GetComponent<RawImage>().color.Equals(this.activeNode.GetComponent<RawImage>().color))
                    {
                        this.targets[index].transform.GetChild(0).gameObject.SetActive(false);
                        this.targets[index].gameObject.GetComponentInChildren<Animator>().SetTrigger("Deactivate");
                    }
                }
            }
            this.wire = (GameObject)null;
            this.wireRect = (RectTransform)null;
            this.activeNode = (GameObject)null;
            this.activeTarget = (GameObject)null;
            this.dragItemRct = (RectTransform)null;
        }
    }
}
