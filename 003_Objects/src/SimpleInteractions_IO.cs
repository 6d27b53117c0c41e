/*
 * Runs a task panel as an ordered list of interaction steps over UI images: swipes, clicks, drags
 * to a start point or into a target rect, stacking, or opening a nested task panel. Pointer input
 * arrives through ProgressClick, ProgressBeginSwipe and ProgressEndSwipe, and gamepad input
 * through Update and OnGamepadUpdate. Both are routed to the step at currentStepIndex, which
 * tracks its own elements and raises OnEnd once it judges itself done. OnStepEnd answers that
 * event by moving to the next step; after the last one it records completion, invokes onComplete
 * and so schedules Close. Each step needs ResetStep before BeginStep or Progress, since ResetStep
 * hands it the panel, transform and audio source it later uses. For every type but Swipe, an
 * element counts as still to do while its GameObject is active, and disabling its collider only
 * stops further hits.
 */
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TELTAVEL.API;

public partial class SimpleInteractions_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate {

    /// <summary>
    /// Configuration and runtime state of one step. The panel calls ResetStep, then BeginStep, then
    /// feeds input through Progress, OnGrab, OnRelease and SimulateClick, and the step ends itself
    /// through EndStep, which raises OnEnd.
    /// </summary>
    [System.Serializable]
    public class WorkflowStep {
        public enum WorkflowType { Swipe, Click, Grab, SubTask_IO }
        public enum SwipeDirection { Any, Up, Right, Down, Left }
        public enum GrabStyle { ReleaseWithDistance, ReleaseInRect, StackUpObjects }
        public enum GamepadBehaviour { Free, AutoSelectNextInteractive}
        /// <summary>
        /// Removing the handler before adding it keeps each handler registered at most once, so
        /// subscribing the same method twice still calls it once per spawn.
        /// </summary>
        public event System.Action<GameObject> OnEffectSpawn {
            add {
                onEffectSpawn -= value;
                onEffectSpawn += value;
            }
            remove {
                onEffectSpawn -= value;
            }
        }
        /// <summary>
        /// Same single-registration rule as OnEffectSpawn; OnStepEnd subscribes the panel again on
        /// every step change and relies on this so that the panel is not called twice.
        /// </summary>
        public event System.Action OnEnd {
            add {
                onEnd -= value;
                onEnd += value;
            }
            remove {
                onEnd -= value;
            }
        }

        [Separator("Tweakables")]
        [SerializeField] private WorkflowType type;
        [SerializeField] private GamepadBehaviour gamepadBehaviour;
        [SerializeField] private bool showCursorForGamepads;
        [SerializeField] private bool resetCursorPositionGamepads;
        /// <summary>
        /// Update checks only Any, Up and Down against the drag position; the value is also passed
        /// to DraggableItem when a drag starts.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Swipe)] private SwipeDirection swipeDirection;
        /// <summary>
        /// For Any, a value for which IsAbout(0f) holds skips the check, otherwise it is compared
        /// with the change in distance from the origin; for Up and Down it is an offset from the
        /// element's start y.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Swipe)] private float minimumSwipeDistance;
        [SerializeField, ConditionalField("type", WorkflowType.Grab)] private GrabStyle grabStyle;
        /// <summary>
        /// When set, GrabElement asks the drag handler to clamp within the canvas using
        /// limitGrabToCanvasOffset; StackUpObjects grabs never reach the clamp.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Grab)] private bool limitGrabToCanvas;
        [SerializeField, ConditionalField("type", WorkflowType.Grab)] private RectOffset limitGrabToCanvasOffset;
        /// <summary>
        /// Initialised with all elements in ResetStep for Grab steps, then consulted in Progress
        /// and OnRelease for the StackUpObjects style.
        /// </summary>
        [SerializeField, ConditionalField("grabStyle", GrabStyle.StackUpObjects)] private StackUpObjects_Checker stackUpObjectsChecker;
        /// <summary>
        /// Passed to DraggableItem when the grab starts.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Grab)] private bool ignoreRigidBodyOnGrab;
        /// <summary>
        /// Strict upper bound: a release validates only when its measured distance is below this
        /// value.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Grab), Tooltip("Distance of the object from its origin position. Once it has reach the chosen distance. We will validate the interaction")] private float distanceToValidGrabStep;
        /// <summary>
        /// Compared in Update against a squared distance, so it is in squared canvas units: 2500
        /// accepts a cursor up to 50 units from the element.
        /// </summary>
        [Tooltip("Security Distance to check if the user has clicked the object (with gamepad only)")]
        [SerializeField] internal float gamepadClickInputDistance;

        /// <summary>
        /// Opened by SimulateClick; its onComplete(true) ends a SubTask_IO step, while Progress
        /// alone does not.
        /// </summary>
        [Separator("Refs")]
        [SerializeField, ConditionalField("type", WorkflowType.SubTask_IO)] private TaskPanel subTask;

        /// <summary>
        /// Array position is the index kept in the waiting list, but OnRelease and Update look
        /// elements up by sibling index, so the two orders need to agree.
        /// </summary>
        [Space(10f)]
        [SerializeField] private InteractiveElement[] interactiveElements;

        [Separator("Optional")]
        [SerializeField] private bool enableRandomInteractiveElementsSpawn;
        /// <summary>
        /// Must not exceed the element count: ResetStep keeps drawing until it has this many
        /// distinct indexes.
        /// </summary>
        [SerializeField] private int randomInteractiveElementsCount;
        /// <summary>
        /// Passed to ResetInteraction and EndInteraction; when false, resetting an element puts it
        /// back at its start pose and ResetInteraction also deactivates it, which counts it as
        /// done.
        /// </summary>
        [SerializeField] internal bool autoDisableInteractiveElements;
        /// <summary>
        /// ReleaseWithDistance tests only the entry at master.NearestReleaseTargetIndex;
        /// ReleaseInRect tries the active entries in order and stops at the first overlap.
        /// </summary>
        [SerializeField, ConditionalField("type", WorkflowType.Grab), Tooltip("Optional. If null, we will use the start position of the clickable object. Otherwise we will compute the distance from this rect (according to the GrabType) to define if we validate the interaction")]
        private RectTransform[] targetsToComputeRelease;
        [SerializeField] private OptionalActions onEndStep;
        #region Effects
        [Separator("Effects")]
        [SerializeField] private GameObject stepFXPrefab;
        /// <summary>
        /// When above zero, EndStep waits this long through DOTween before playing the sound and
        /// raising OnEnd.
        /// </summary>
        [SerializeField] private float stepSfxDelay;
        /// <summary>
        /// A pitch is drawn between min and max for each step sound and stays set on the shared
        /// audio source afterwards.
        /// </summary>
        [SerializeField, MinMaxRange(0f, 2f)]
        private MinMaxRange stepSfxRandomPitch;
        /// <summary>
        /// One clip is drawn at random per step end; an empty array plays nothing.
        /// </summary>
        [SerializeField, Tooltip("It will choose a random sound to play at the end of the Swipe Step")]
        private AudioClip[] stepSfx;
        #endregion

        [Space(50f)]
        private SimpleInteractions_IO master;
        private Transform masterTransform;
        /// <summary>
        /// The panel's own source, shared by every step.
        /// </summary>
        private AudioSource soundSource;
        /// <summary>
        /// Indexes still waiting; emptying it ends a Swipe step, while the other types end on
        /// active state instead.
        /// </summary>
        private List<int> waitingToProgressInteractiveElementIndexes;
        /// <summary>
        /// Set by EndStep; once true, Progress ignores every call.
        /// </summary>
        private bool isStepComplete;
        private System.Action<GameObject> onEffectSpawn;
        private System.Action onEnd;

        /// <summary>
        /// Reset all datas of the step
        /// </summary>
        public void ResetStep(SimpleInteractions_IO _master, Transform _masterTransform, AudioSource _soundSource) {
            // Stores the references later used by OnGrab, OnRelease, CheckElementDragDistance and
            // PlaySound.
            master = _master;
            masterTransform = _masterTransform;
            soundSource = _soundSource;

            // A Swipe step waits for every element, from 0 to Length - 1, as every other type does;
            // only the random spawn below leaves its list whole.
            if (type == WorkflowType.Swipe)
                waitingToProgressInteractiveElementIndexes = Enumerable.Range(0, interactiveElements.Length).ToList();
            else {
                waitingToProgressInteractiveElementIndexes = new List<int>();
                for (int i = 0; i < interactiveElements.Length; i++) {
                    waitingToProgressInteractiveElementIndexes.Add(i);
                }
            }

            // Non-Swipe steps drop every index, then add back only the picked ones. Example: five
            // elements and a count of two might pick 3 then 0, leaving [3, 0] as the waiting list,
            // with those two begun and the other three as ResetInteraction left them.
            if (enableRandomInteractiveElementsSpawn) {
                for (int i = 0; i < interactiveElements.Length; i++) {
                    if (type != WorkflowType.Swipe)
                        waitingToProgressInteractiveElementIndexes.Remove(i);
                    interactiveElements[i].ResetInteraction(autoDisableInteractiveElements);
                }
                List<int> randomIndexes = new List<int>();
                // Duplicate draws are skipped, so the loop stops only after that many distinct
                // indexes.
                while (randomIndexes.Count < randomInteractiveElementsCount) {
                    int elementToResetIndex = Random.Range(0, interactiveElements.Length);
                    if (!randomIndexes.Contains(elementToResetIndex)) {
                        randomIndexes.Add(elementToResetIndex);
                        interactiveElements[elementToResetIndex].BeginInteraction();
                        if (type != WorkflowType.Swipe)
                            waitingToProgressInteractiveElementIndexes.Add(elementToResetIndex);
                    }
                }
            }
            // The checker learns about the elements only for Grab steps; the null check lets other
            // grab styles leave it unassigned.
            if (type == WorkflowType.Grab && stackUpObjectsChecker != null)
                stackUpObjectsChecker.Init(interactiveElements);
        }

        /// <summary>
        /// Begin the interaction step
        /// </summary>
        public void BeginStep() {
            // Swipe elements are all activated here and moved to the end of their parent's
            // children so they draw on top; other types keep whatever active state they already
            // have.
            if (type == WorkflowType.Swipe) {
                for (int i = 0; i < interactiveElements.Length; i++) {
                    interactiveElements[i].BeginInteraction();
                    interactiveElements[i].GetRect().SetAsLastSibling();
                }
            }
            else {
                // A non-Swipe step whose elements are all inactive, or that has none, ends right
                // here.
                CheckCompleteCondition();
            }
        }

        /// <summary>
        /// Call this to progress in this specific step
        /// </summary>
        public void Progress(Image _interactiveObject) {
            if (isStepComplete)
                return;

            // Each case first confirms that the image belongs to an active element of this step;
            // an image that doesn't is ignored.
            switch (type) {
                case WorkflowType.SubTask_IO:
                    // Only a true onComplete from the sub-panel ends this step, so this call
                    // returns without effect.
                    EndStepBySubTask(false);
                    break;
                case WorkflowType.Swipe:
                    if (ContainsInteractiveElement(_interactiveObject, out int _elementIndex)) {
                        // Disabling the collider stops further hits but keeps the element active.
                        interactiveElements[_elementIndex].OffInteraction();
                        waitingToProgressInteractiveElementIndexes.Remove(_elementIndex);
                        if (waitingToProgressInteractiveElementIndexes.Count == 0) {
                            EndStep();
                        }
                    }
                    break;
                case WorkflowType.Click:
                    if (ContainsInteractiveElement(_interactiveObject, out _elementIndex)) {
                        interactiveElements[_elementIndex].OffInteraction();
                        waitingToProgressInteractiveElementIndexes.Remove(_elementIndex);
                        // Completion here is judged by active state, not by the waiting list.
                        CheckCompleteCondition();
                    }
                    break;
                case WorkflowType.Grab:
                    switch (grabStyle) {
                        // Both release styles take the same path here; CheckElementDragDistance
                        // does the style-specific test and may move the element.
                        case GrabStyle.ReleaseWithDistance:
                            if (ContainsInteractiveElement(_interactiveObject, out _elementIndex) && CheckElementDragDistance(_interactiveObject)) {
                                interactiveElements[_elementIndex].OffInteraction();
                                waitingToProgressInteractiveElementIndexes.Remove(_elementIndex);
                                CheckCompleteCondition();
                            }
                            break;
                        case GrabStyle.ReleaseInRect:
                            if (ContainsInteractiveElement(_interactiveObject, out _elementIndex) && CheckElementDragDistance(_interactiveObject)) {
                                interactiveElements[_elementIndex].OffInteraction();
                                waitingToProgressInteractiveElementIndexes.Remove(_elementIndex);
                                CheckCompleteCondition();
                            }
                            break;
                        case GrabStyle.StackUpObjects:
                            // The checker decides whether the stack is acceptable and reports
                            // which element index to retire.
                            if (stackUpObjectsChecker.CheckStack(_interactiveObject, out _elementIndex)) {
                                interactiveElements[_elementIndex].OffInteraction();
                                waitingToProgressInteractiveElementIndexes.Remove(_elementIndex);
                                CheckCompleteCondition();
                            }
                            break;
                    }
                    break;
            }
        }

        #region End Step Controls

        // Use this to determine if all needed interactions were done
        private void CheckCompleteCondition() {
            // Stops at the first element whose GameObject is active; EndStep runs only when none
            // is.
            bool _isComplete = true;
            foreach (var element in interactiveElements) {
                if (element.IsInteractive()) {
                    _isComplete = false;
                    break;
                }
            }
            if (_isComplete) {
                EndStep();
            }
        }

        // Special case when the Step is to lauch another TaskPanel. We wait until it has been well completed to launch the End of this Step
        private void EndStepBySubTask(bool _state) {
            // Receives the sub-panel's completion state; false means not completed and is ignored.
            if (_state == false)
                return;

            // Unsubscribed before ending so that a later completion of the same sub-panel does not
            // end this step again.
            subTask.onComplete -= EndStepBySubTask;
            EndStep();
        }

        private void EndStep() {
            // Marked complete before any delay, so Progress calls arriving while the sound is
            // pending are ignored.
            isStepComplete = true;
            if (stepSfxDelay > 0f) {
                // Sound and OnEnd are delayed together, so the panel moves on only after
                // stepSfxDelay.
                DOVirtual.DelayedCall(stepSfxDelay, () => {
                    PlaySound();
                    onEnd?.Invoke();
                });
            }
            else {
                PlaySound();
                onEnd?.Invoke();
            }
        }

        public bool IsComplete() {
            return isStepComplete;
        }
        #endregion

        #region Grab & Release
        public void OnGrab(InteractiveElement _grabbed, bool _usingGamepad) {
            // Only gamepad grabs in the ReleaseInRect style do anything: the step's targets become
            // the panel's current release targets, the cursor's use flag is cleared and
            // auto-selection jumps to master.CurrentReleaseTarget.
            if (type == WorkflowType.Grab && _usingGamepad) {
                // Autoselect the target to use
                if (grabStyle == GrabStyle.ReleaseInRect) {
                    master.CurrentTargetsToCompleteRelease = targetsToComputeRelease;
                    GamepadCursor.Get().ResetUseRelease();
                    GamepadCursor.Get().SetAutoSelectTarget(master.CurrentReleaseTarget.GetRect());
                }
            }
        }

        public void OnRelease(InteractiveElement _released, bool _usingGamepad) {
            // Nothing happens outside Grab steps or when the panel has no grabbed element.
            if (type != WorkflowType.Grab || master.CurrentlyGrabbed == null)
                return;

            Vector3 _releasePosition = Vector3.zero;
            // With a mouse, the element's own world position is the release point.
            if (!_usingGamepad) {
                _releasePosition = _released.Element.transform.position;
            }
            else {
                Vector2 _cursorPosition = master.GetCursorPosition();
                // The cursor position is shifted by half the canvas size into canvas-centred
                // coordinates. Example: on a 1600 by 900 canvas, a cursor at (1000, 450) becomes
                // (200, 0).
                _releasePosition = _cursorPosition - (master.CanvasRect.sizeDelta / 2f);
                // A static element returns to its start; others are placed at the cursor.
                if(_released.gamepadPositionIsStatic)
                    _released.Element.rectTransform.anchoredPosition3D = _released.GetStartAnchoredPosition();
                else
                    _released.Element.rectTransform.anchoredPosition3D = _releasePosition;

                _released.Element.rectTransform.rotation = _released.GetStartLocalRotation();
                // Read again as a world position, so both input paths give the checks below the
                // same kind of value.
                _releasePosition = _released.Element.transform.position;
            }
            if (grabStyle == GrabStyle.ReleaseWithDistance) {
                // With release targets, only the nearest one chosen by the panel is tested;
                // overlap of the two rects or a distance under distanceToValidGrabStep each
                // accept.
                if (targetsToComputeRelease != null) {
                    RectTransform _nearestTarget = targetsToComputeRelease[master.NearestReleaseTargetIndex];
                    if (RectTransformExtensions.CheckComponentIntersectionWithUI(_released.Element.rectTransform, _nearestTarget) || Vector3.Distance(_releasePosition, _nearestTarget.position) < distanceToValidGrabStep) {
                        _released.Element.rectTransform.anchoredPosition3D = _nearestTarget.anchoredPosition3D;
                        _released.Element.rectTransform.rotation = _nearestTarget.rotation;
                        // Clears that target's slot, indexed by its sibling index, in the panel's
                        // current target list, then points the cursor's auto-selection at the
                        // panel's current release target.
                        master.CurrentTargetsToCompleteRelease[_nearestTarget.GetSiblingIndex()] = null;
                        GamepadCursor.Get().SetAutoSelectTarget(master.CurrentReleaseTarget.GetRect());
                        _released.OffInteraction();
                        // The waiting list is updated by sibling index, not by array position.
                        waitingToProgressInteractiveElementIndexes.Remove(_released.Element.transform.GetSiblingIndex());
                        CheckCompleteCondition();
                    }
                }
                else if (Vector3.Distance(_releasePosition, _released.GetStartAnchoredPosition()) < distanceToValidGrabStep) {
                    _released.Element.transform.position = _released.GetStartAnchoredPosition();
                    _released.Element.transform.rotation = _released.GetStartLocalRotation();
                    _released.OffInteraction();
                    waitingToProgressInteractiveElementIndexes.Remove(_released.Element.transform.GetSiblingIndex());
                    CheckCompleteCondition();
                }
            }
            else if (grabStyle == GrabStyle.ReleaseInRect) {
                // The first active, non-null target that overlaps the element accepts it; later
                // targets are not tried.
                bool _interactiveElementFound = false;
                foreach (RectTransform _targetRect in targetsToComputeRelease) {
                    if(_targetRect == null)
                        continue;
                    if (_targetRect.gameObject.activeInHierarchy && RectTransformExtensions.CheckComponentIntersectionWithUI(_released.Element.rectTransform, _targetRect)) {

                        CanvasScaler _scaler = master.GetComponentInParent<CanvasScaler>();
                        // The ratio of the canvas reference width to the screen width scales the
                        // local gap. Example: a reference width of 1280 on a screen 2560 pixels
                        // wide gives 0.5, so a 200-unit gap moves the element 100 units before the
                        // fixed offset is applied.
                        float _screenScale = _scaler.referenceResolution.x / Screen.currentResolution.width;
                        Vector3 _localDisplacement = (_targetRect.localPosition - _released.Element.transform.localPosition) * _screenScale;
                        _localDisplacement -= new Vector3(1920f * 0.05f, -1080 * 0.05f);
                        _released.Element.transform.localPosition += _localDisplacement;
                        _released.Element.rectTransform.rotation = _targetRect.rotation;
                        master.CurrentTargetsToCompleteRelease[_targetRect.GetSiblingIndex()] = null;
                        GamepadCursor.Get().SetAutoSelectTarget(master.CurrentReleaseTarget.GetRect());
                        _interactiveElementFound = true;
                        break;
                    }
                }
                if (_interactiveElementFound) {
                    _released.OffInteraction();
                    waitingToProgressInteractiveElementIndexes.Remove(_released.Element.transform.GetSiblingIndex());
                    CheckCompleteCondition();
                }
                else {
                    // With no overlapping target, the element returns to its start pose at unit
                    // scale and stays active.
                    _released.Element.transform.position = _released.GetStartAnchoredPosition();
                    _released.Element.transform.rotation = _released.GetStartLocalRotation();
                    _released.Element.transform.localScale = Vector3.one;
                }
            }
            else if (grabStyle == GrabStyle.StackUpObjects) {
                // Stacking releases always return the element to its start pose and retire it; the
                // checker is consulted afterwards and its index result is discarded.
                _released.Element.transform.position = _released.GetStartAnchoredPosition();
                _released.Element.transform.rotation = _released.GetStartLocalRotation();
                _released.OffInteraction();
                waitingToProgressInteractiveElementIndexes.Remove(_released.Element.transform.GetSiblingIndex());
                stackUpObjectsChecker.CheckStack(_released.Element, out _);
                CheckCompleteCondition();
            }
        }
        #endregion

        /// <summary>
        /// Only active elements are matched; -1 comes back when none matches.
        /// </summary>
        private bool ContainsInteractiveElement(Image _element, out int _foundIndex) {
            _foundIndex = -1;
            for (int i = 0; i < interactiveElements.Length; i++) {
                if (interactiveElements[i].IsInteractive() == false)
                    continue;

                if (interactiveElements[i].Element == _element) {
                    _foundIndex = i;
                    return true;
                }
            }
            return false;
        }

        #region Getters

        /// <summary>
        /// Matches regardless of active state; null when the image belongs to no element of this
        /// step.
        /// </summary>
        public InteractiveElement GetInteractiveElement(Image _element) {
            foreach (InteractiveElement item in interactiveElements) {
                if (item.Element == _element)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Elements inactive in the hierarchy are skipped unless _takeInactive is set; an entry can
        /// be null for an element without a collider.
        /// </summary>
        public List<Collider2D> GetInteractiveColliders(bool _takeInactive = false) {
            List<Collider2D> res = new List<Collider2D>();

            foreach (InteractiveElement _o in interactiveElements) {
                if (!_takeInactive && !_o.Element.gameObject.activeInHierarchy) {
                    continue;
                }
                res.Add(_o.GetCollider());
            }

            return res;
        }

        /// <summary>
        /// Returns the step's own array, so changes made through it change the step.
        /// </summary>
        public InteractiveElement[] GetInteractiveElements() {
            return interactiveElements;
        }

        public bool NeedToResetCursorPositionOnBegin() {
            return resetCursorPositionGamepads;
        }

        #region From Parent Step
        public WorkflowType GetWorkflowType() {
            return type;
        }

        public GamepadBehaviour GetGamepadBehaviour() {
            return gamepadBehaviour;
        }

        public SwipeDirection GetSwipeDirection() {
            return swipeDirection;
        }

        public bool IsGrabIgnoreRigidbody() {
            return ignoreRigidBodyOnGrab;
        }

        public bool IsGrabClamped() {
            return limitGrabToCanvas;
        }

        public RectOffset GetGrabClampedOffset() {
            return limitGrabToCanvasOffset;
        }

        public GrabStyle GetGrabStyle() {
            return grabStyle;
        }
        #endregion

        /// <summary>
        /// Called from Update with a sibling index. Negative values log a warning and yield zero;
        /// values past the end throw.
        /// </summary>
        public Vector3 GetElementPos(int _index) {
            if (_index < 0) {
                Debug.LogWarning("Name does not exist ! " + _index);
                return Vector3.zero;
            }
            return interactiveElements[_index].GetStartAnchoredPosition();
        }

        public float GetMinimumSwipeDistance() {
            return minimumSwipeDistance;
        }

        public bool CheckElementDragDistance(Image _element) {
            // Vector3.zero doubles as the not-found marker: an image that matches no active
            // element, or one whose start position is zero, returns false.
            Vector3 _targetPoint = Vector3.zero;
            foreach (InteractiveElement _interactiveElement in interactiveElements) {
                if (!_interactiveElement.IsInteractive())
                    continue;
                if (_interactiveElement.Element == _element) {
                    _targetPoint = _interactiveElement.GetStartAnchoredPosition();
                    break;
                }
            }
            if (_targetPoint == Vector3.zero)
                return false;

            bool _shouldValidate = false;
            switch (grabStyle) {
                case GrabStyle.ReleaseWithDistance:
                    // Measures the centred cursor, not the element, from the start position; on
                    // success the element is snapped back to its start with the grabbed element's
                    // start rotation.
                    Vector2 _cursorPosition = master.GetCursorPosition();
                    Vector3 _releasePosition = _cursorPosition - (master.CanvasRect.sizeDelta / 2f);
                    if (Vector3.Distance(_releasePosition, _targetPoint) < distanceToValidGrabStep) {
                        _shouldValidate = true;
                        _element.rectTransform.anchoredPosition3D = _targetPoint;
                        _element.rectTransform.rotation = master.CurrentlyGrabbed.GetStartLocalRotation();
                    }
                    break;
                case GrabStyle.ReleaseInRect:
                    // Moves the grabbed element by the unscaled local gap minus the same fixed
                    // offset used in OnRelease, then gives it the target's rotation; entries are
                    // not null-checked here.
                    foreach (RectTransform _targetRect in targetsToComputeRelease) {
                        if (_targetRect.gameObject.activeInHierarchy && RectTransformExtensions.CheckComponentIntersectionWithUI(master.CurrentlyGrabbed.Element.rectTransform, _targetRect)) {
                            Vector3 _localDisplacement = _targetRect.localPosition - master.CurrentlyGrabbed.Element.transform.localPosition;
                            _localDisplacement -= new Vector3(1920f * 0.05f, -1080 * 0.05f);
                            master.CurrentlyGrabbed.Element.transform.localPosition += _localDisplacement;
                            _element.rectTransform.rotation = _targetRect.rotation;
                            _shouldValidate = true;
                            break;
                        }
                    }
                    break;
            }
            return _shouldValidate;
        }

        /// <summary>
        /// First element in array order that is active, not static for gamepads and active in the
        /// hierarchy; null when there is none.
        /// </summary>
        public InteractiveElement GetNextActiveInteractiveElement() {
            foreach (InteractiveElement _element in interactiveElements) {
                if (_element.IsInteractive() && _element.gamepadPositionIsStatic == false && _element.Element.gameObject.activeInHierarchy)
                    return _element;
            }
            return null;
        }
        #endregion

        #region Effects
        private void PlaySound() {
            // With an empty array the index is 0, but the length test short-circuits before it is
            // used.
            int _random = Random.Range(0, stepSfx.Length);
            if (stepSfx.Length > 0 && stepSfx[_random] != null) {
                soundSource.pitch = Random.Range(stepSfxRandomPitch.min, stepSfxRandomPitch.max);
                soundSource.PlayOneShot(stepSfx[_random]);
            }
        }

        private void PlayEffects(in Vector3 _positionToSpawn) {
            if (stepFXPrefab != null) {
                // Spawns under the panel transform's third ancestor, fires OnCheck on an Animator
                // if one is present, and passes the instance to onEffectSpawn so the panel can
                // track and destroy it.
                Transform _holderTransform = masterTransform.parent.parent.parent;
                GameObject _efxInstance = Object.Instantiate(stepFXPrefab, _holderTransform);
                _efxInstance.transform.position = _positionToSpawn;
                if (_efxInstance.GetComponent<Animator>() != null) {
                    _efxInstance.GetComponent<Animator>().SetTrigger("OnCheck");
                }
                onEffectSpawn?.Invoke(_efxInstance);
            }
        }
        #endregion

        /// <summary>
        /// For pointer step types it only reports which active element the 2D ray hits and leaves
        /// progressing to the caller; for SubTask_IO it subscribes to the sub-panel's completion,
        /// opens it and returns false.
        /// </summary>
        public bool SimulateClick(in Vector3 _clickPosition, out InteractiveElement _interactiveClickedObject) {
            _interactiveClickedObject = null;
            switch (type) {
                case WorkflowType.Grab:
                case WorkflowType.Swipe:
                case WorkflowType.Click:
                    Vector3 _origin = _clickPosition;
                    Ray ray = Camera.main.ScreenPointToRay(_origin);
                    Vector3 _direction = ray.direction;

                    // The screen position itself is the ray origin, cast 100 units along the main
                    // camera's ray direction.
                    RaycastHit2D hit2D = Physics2D.Raycast(_origin, _direction, 100f);
                    if (hit2D.collider != null) {
                        foreach (InteractiveElement _o in interactiveElements) {
                            Collider2D _colliderInteractive = _o.GetCollider();
                            if (hit2D.collider == _colliderInteractive && _o.IsInteractive()) {
                                _interactiveClickedObject = _o;
                                return true;
                            }
                        }
                    }
                    break;
                case WorkflowType.SubTask_IO:
                    subTask.onComplete += EndStepBySubTask;
                    subTask.Open();
                    break;
            }
            return false;
        }
    }

    /// <summary>
    /// One clickable or draggable image. Its start position and rotation are read the first time
    /// they are asked for, so that first call must happen while the image sits at its rest pose.
    /// </summary>
    [System.Serializable]
    public class InteractiveElement {
        [SerializeField] private Image element;
        /// <summary>
        /// Static elements go back to their start on gamepad release, are snapped to start when a
        /// Grab step begins, and are never auto-selected.
        /// </summary>
        public bool gamepadPositionIsStatic;

        [Header("Optional")]
        [SerializeField] private Collider2D collider2D;
        [SerializeField] private OptionalActions onStartInteraction;
        [SerializeField] private OptionalActions onEndInteraction;
        /// <summary>
        /// Coroutine host for OptionalActions, set by Init.
        /// </summary>
        private MonoBehaviour master;
        private Vector3? startPosition;
        private Quaternion? startRotation;
        private RectTransform rect;

        public Image Element { get => element; }

        public void Init(MonoBehaviour master_) {
            master = master_;
        }

        public Vector3 GetStartAnchoredPosition() {
            // A cached zero is treated as unset and read again from the current anchored position.
            if (startPosition == null || (Vector3)startPosition == Vector3.zero) {
                startPosition = element.rectTransform.anchoredPosition3D;
            }
            return startPosition.Value;
        }

        public Quaternion GetStartLocalRotation() {
            // Caches the rect's world rotation on first use.
            if (startRotation == null) {
                startRotation = element.rectTransform.rotation;
            }
            return startRotation.Value;
        }

        public RectTransform GetRect() {
            return element.rectTransform;
        }

        public Collider2D GetCollider() {
            return collider2D;
        }

        public void ResetInteraction(bool _autoDisableInteraciveElements) {
            rect = GetRect();
            // Acts only when auto-disable is off: the element goes back to its start pose and is
            // deactivated, which makes IsInteractive false. With auto-disable on, the element is
            // left untouched.
            if (_autoDisableInteraciveElements == false) {
                rect.anchoredPosition3D = GetStartAnchoredPosition();
                rect.rotation = GetStartLocalRotation();
                element.gameObject.SetActive(false);
                return;
            }
        }

        public void BeginInteraction() {
            // Restores the start pose before running the start actions, then activates the image
            // and enables its collider.
            rect = GetRect();
            if (rect == null) {
                Debug.LogWarning("You try to Init an Interactive Element without declaring it's RectTransform !");
                return;
            }
            rect.anchoredPosition3D = GetStartAnchoredPosition();
            rect.rotation = GetStartLocalRotation();
            onStartInteraction?.LaunchActions(master);
            OnInteraction();
        }

        public void OnInteraction() {
            element.gameObject.SetActive(true);
            if (collider2D != null) {
                collider2D.enabled = true;
            }
        }

        public void OffInteraction() {
            // Leaves the GameObject active, so for completion checks the element still counts as
            // not done.
            if (collider2D != null) {
                collider2D.enabled = false;
            }
        }

        public void EndInteraction(bool _autoDisableInteraciveElements) {
            // End actions run before the collider is disabled; the pose is restored only when
            // auto-disable is off, and the element stays active.
            onEndInteraction?.LaunchActions(master);
            rect = GetRect();
            OffInteraction();
            if (_autoDisableInteraciveElements == false) {
                rect.rotation = GetStartLocalRotation();
                rect.anchoredPosition3D = GetStartAnchoredPosition();
            }
        }

        /// <summary>
        /// Uses only the element's own active flag, so an element under an inactive parent still
        /// counts.
        /// </summary>
        public bool IsInteractive() {
            return element.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Side effects run when an element begins or ends; LaunchActions applies them and ResetActions
    /// reverses them.
    /// </summary>
    [System.Serializable]
    private class OptionalActions {
        [SerializeField]
        private Animation[] simpleAnimations;
        [SerializeField]
        private AnimationSettings[] animations;
        [SerializeField]
        private SimpleCoroutine[] coroutines;
        [SerializeField]
        private GameObject[] objToDisable;
        [SerializeField]
        private GameObject[] objToEnable;
        [SerializeField]
        private SiblingIndexModifier[] objToOrderInHierarchyIndex;

        /// <summary>
        /// Drives an Animator bool parameter: true on Play, false on Stop.
        /// </summary>
        [System.Serializable]
        private class AnimationSettings {
            [SerializeField]
            private Animator controller;
            [SerializeField]
            private string animationParameter;

            public void Play() {
                controller.SetBool(animationParameter, true);
            }

            public void Stop() {
                controller.SetBool(animationParameter, false);
            }
        }

        /// <summary>
        /// Moves a transform to a fixed sibling index, and back to startLocalHierarchyIndex on
        /// ResetMove.
        /// </summary>
        [System.Serializable]
        private class SiblingIndexModifier {
            public Transform movableTransform;
            public int localHierarchyIndex;
            int startLocalHierarchyIndex;

            private void Init() {
                startLocalHierarchyIndex = movableTransform.GetSiblingIndex();
            }

            public void ResetMove() {
                movableTransform.SetSiblingIndex(startLocalHierarchyIndex);
            }

            public void Move() {
                movableTransform.SetSiblingIndex(localHierarchyIndex);
            }
        }
        /// <summary>
        /// Disabled objects come back, enabled ones go off, animations rewind or stop and
        /// transforms return to startLocalHierarchyIndex; coroutines already started are not
        /// stopped. An object in both lists ends inactive.
        /// </summary>
        public void ResetActions() {
            if (objToDisable != null) {
                foreach (GameObject _objDisabled in objToDisable) {
                    _objDisabled.SetActive(true);
                }
            }
            if (simpleAnimations != null) {
                foreach (Animation _simpleAnimations in simpleAnimations) {
                    _simpleAnimations.Rewind();
                }
            }
            if (objToEnable != null) {
                foreach (GameObject _objDisabled in objToEnable) {
                    _objDisabled.SetActive(false);
                }
            }
            if (animations != null) {
                foreach (AnimationSettings _anim in animations) {
                    _anim.Stop();
                }
            }
            if (objToOrderInHierarchyIndex != null) {
                foreach (SiblingIndexModifier _siblingIndexModifier in objToOrderInHierarchyIndex) {
                    _siblingIndexModifier.ResetMove();
                }
            }
        }

        /// <summary>
        /// Coroutines need a non-null master to start. Disabling runs before enabling, so an object
        /// in both lists ends active.
        /// </summary>
        public void LaunchActions(MonoBehaviour master) {
            if (simpleAnimations != null) {
                foreach (Animation _simpleAnimations in simpleAnimations) {
                    _simpleAnimations.Play();
                }
            }
            if (animations != null) {
                foreach (AnimationSettings _anim in animations) {
                    _anim.Play();
                }
            }
            if (coroutines != null) {
                foreach (SimpleCoroutine _coroutine in coroutines) {
                    master.StartCoroutine(_coroutine.Coroutine());
                }
            }
            if (objToDisable != null) {
                foreach (GameObject _objDisabled in objToDisable) {
                    _objDisabled.SetActive(false);
                }
            }
            if (objToEnable != null) {
                foreach (GameObject _objDisabled in objToEnable) {
                    _objDisabled.SetActive(true);
                }
            }
            if (objToOrderInHierarchyIndex != null) {
                foreach (SiblingIndexModifier _siblingIndexModifier in objToOrderInHierarchyIndex) {
                    _siblingIndexModifier.Move();
                }
            }
        }
    }

    /// <summary>
    /// Run in list order; currentStepIndex points into it.
    /// </summary>
    [SerializeField, Tooltip("List of steps to achieve the whole Task")]
    private List<WorkflowStep> steps;
    /// <summary>
    /// Seconds between onComplete(true) and Close.
    /// </summary>
    [SerializeField]
    private float completeAndCloseDelay;

    [SerializeField, Tooltip("Delay before allowing the user to use the Use Button (with gamepad only)")]
    private float gamepadClickDelay;
    /// <summary>
    /// Counts up in Update while gamepadClickTimerRunning; clickButton appears once it reaches
    /// gamepadClickDelay.
    /// </summary>
    private float gamepadClickTimer;
    private bool gamepadClickTimerRunning;

    /// <summary>
    /// CurrentStep indexes steps directly, so it throws once this reaches steps.Count; Update and
    /// OnGamepadUpdate check first.
    /// </summary>
    private int currentStepIndex;
    private WorkflowStep CurrentStep {  get => steps[currentStepIndex]; }
    /// <summary>
    /// Non-null while a drag is set up; ProgressEndSwipe treats it as the sign that a swipe was
    /// pending.
    /// </summary>
    private DraggableItem draggableHandler;
    /// <summary>
    /// Element being swiped or grabbed, set together with currentSwipingElement.
    /// </summary>
    private InteractiveElement selectedElement;
    private Image currentSwipingElement;
    /// <summary>
    /// Drag handler position at the start of a swipe, compared in Update for the Any direction.
    /// </summary>
    private Vector2 startSwipingPos;

    // Effects
    private List<EffectInstance> currentEffects;
    /// <summary>
    /// Pairs a spawned effect with the coroutine watching it, so CleanAllEffects can stop the
    /// watcher before destroying the object.
    /// </summary>
    private class EffectInstance {
        GameObject instance;
        Coroutine loopToDestroyIt;
        public GameObject Instance { get => instance; }
        public Coroutine LoopToDestroyIt { get => loopToDestroyIt; }

        public EffectInstance(GameObject _effectInstance) {
            instance = _effectInstance;
        }

        public void LaunchCoroutine(Coroutine _loopToDestroyIt) {
            loopToDestroyIt = _loopToDestroyIt;
        }
    }

    public Vector2 GetStartSwipingPos() {
        return startSwipingPos;
    }

    #region MonoBehavior Methods
    protected override void Awake() {
        base.Awake();
        // Every step gets its references and handlers once here; later subscriptions are harmless
        // because the events accept a handler only once.
        foreach (var step in steps) {
            step.ResetStep(this, transform, soundSource);
            step.OnEffectSpawn += OnEffectSpawned;
            step.OnEnd += OnStepEnd;
        }
    }

    protected override void OnEnable() {
        base.OnEnable();
        // Each time the panel opens, it restarts from the first step with no tracked effects and a
        // stopped click timer.
        currentStepIndex = 0;
        currentEffects = new List<EffectInstance>();
        gamepadClickTimer = 0f;
        gamepadClickTimerRunning = false;

        // Check if the Task is to be validated
        onComplete = (_state) => {
            if (_state == false)
                return;
            // On success, GrabPanel is called on the DraggableTaskPanel found from
            // CorrespondentObject upward, and Close follows after completeAndCloseDelay. Because
            // onComplete is assigned with =, any handler attached earlier is replaced each time
            // the panel opens.
            CorrespondentObject.GetComponentInParent<DraggableTaskPanel>().GrabPanel();
            DOVirtual.DelayedCall(completeAndCloseDelay, () => {
                OnTaskEnd();
            });
        };

        // Clean Current Step (if it has been launch before)
        if (currentStepIndex < steps.Count)
            CurrentStep.ResetStep(this, transform, soundSource);

        // Launch theStep
        CurrentStep.BeginStep();
        // Saves the current value so that a step with Free gamepad behaviour can get it back
        // below.
        initResetCursorPosY = resetCursorPositionY;
        if(CurrentStep.NeedToResetCursorPositionOnBegin()) {
            GamepadCursor.Get().SetOriginPosition(CanvasRect.rect.center);
            GamepadCursor.Get().JumpToCursorOrigin();
        }

        // Click and Grab use the positive ratio, Swipe the negative, and SubTask_IO leaves the
        // value as it is; only mouse or gamepad input changes it. Example: a ratio of 200 on an
        // 800-high frame gives 0.25 or -0.25.
        switch (CurrentStep.GetWorkflowType()) {
            case WorkflowStep.WorkflowType.Click:
            case WorkflowStep.WorkflowType.Grab:
                if (InputManager.selectInput == InputManager.control.MOUSE || InputManager.selectInput == InputManager.control.GAMEPAD) {
                    resetCursorPositionY = panelHeightResolutionRatio / curFrame.rect.height;
                }
                break;
            case WorkflowStep.WorkflowType.Swipe:
                if (InputManager.selectInput == InputManager.control.MOUSE || InputManager.selectInput == InputManager.control.GAMEPAD) {
                    resetCursorPositionY = -(panelHeightResolutionRatio / curFrame.rect.height);
                }
                break;
        }

        // A connected gamepad either auto-selects the first free element or restores the saved
        // value, undoing the change above.
        if (gamepadState == GamepadState.Connected) {
            if (CurrentStep.GetGamepadBehaviour() == WorkflowStep.GamepadBehaviour.AutoSelectNextInteractive) {
                GamepadSelectNextElement();
            }
            else {
                resetCursorPositionY = initResetCursorPosY;
            }
        }
        // A gamepad opens a SubTask_IO step's sub-panel at once; the click position is not used
        // for that type.
        if (IsUsingGamepad() && CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.SubTask_IO) {
            CurrentStep.SimulateClick(CanvasRect.rect.center, out _);
        }

        GamepadCursor_Settings.Get().SetCursorState(CurrentStep.GetWorkflowType());
    }

    private void OnDisable() {
        // Gives gamepad focus back to the panel's selected button.
        if (InputManager.selectInput == InputManager.control.GAMEPAD && _selectedButton != null)
            _selectedButton.Select();

        // Clean animations from last page if it did not been finished by the user
        if (currentSwipingElement != null) {
            // A drag still running when the panel closes has its tweens killed and its element
            // reset, which may deactivate it.
            selectedElement.Element.DOKill();
            selectedElement.Element.transform.DOKill();
            CurrentStep.GetInteractiveElement(selectedElement.Element).ResetInteraction(CurrentStep.autoDisableInteractiveElements);
        }
        // Destroys spawned effects and stops their watchers.
        CleanAllEffects();
    }

    private void Update() {
        // Example: with a 0.5 s delay and 0.2 s frames, the button appears on the third frame at
        // 0.6 s; after that the timer stops counting but stays marked running.
        if (gamepadClickTimerRunning) {
            if (gamepadClickTimer < gamepadClickDelay) {
                gamepadClickTimer += Time.deltaTime;
                if (gamepadClickTimer >= gamepadClickDelay) {
                    clickButton.gameObject.SetActive(true);
                }
            }
        }

        // All steps are done, and nothing below may read CurrentStep.
        if (currentStepIndex >= steps.Count)
            return;

        // Swipe drags are polled every frame while a handler exists.
        if (CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.Swipe && draggableHandler != null) {
            // The handler outlived its element: the drag is ended, the element reset and the
            // selection dropped.
            if (currentSwipingElement == null) {
                draggableHandler.OnDragElementEnd(out Vector2 _endElementPos);
                if (CurrentStep.GetInteractiveElement(selectedElement.Element) != null) {
                    CurrentStep.GetInteractiveElement(selectedElement.Element).ResetInteraction(CurrentStep.autoDisableInteractiveElements);
                }
                selectedElement = null;
            }
            else {
                draggableHandler.OnDragElement(out Vector2 _elementPos);
                // Any direction compares distances from the canvas origin, not the path length.
                // Example: from (100, 0) to (0, 130) the distances differ by 30, so a minimum of
                // 25 ends the swipe even though the image moved about 164 units.
                if (CurrentStep.GetSwipeDirection() == WorkflowStep.SwipeDirection.Any) {
                    if (!CurrentStep.GetMinimumSwipeDistance().IsAbout(0f)) {
                        if (Mathf.Abs(_elementPos.magnitude - startSwipingPos.magnitude) > CurrentStep.GetMinimumSwipeDistance()) {
                            ProgressEndSwipe(selectedElement.Element);
                        }
                    }

                }
                else {
                    // Swiping downward
                    if (CurrentStep.GetSwipeDirection() == WorkflowStep.SwipeDirection.Down) {
                        // The start y is looked up through the element's sibling index. Example:
                        // start y 50 and minimum 40 end a Down swipe below y 10, while Up needs y
                        // above 90.
                        if (_elementPos.y < CurrentStep.GetElementPos(CurrentStep.GetInteractiveElement(selectedElement.Element).GetRect().GetSiblingIndex()).y - CurrentStep.GetMinimumSwipeDistance()) {
                            ProgressEndSwipe(selectedElement.Element);
                        }
                    }
                    // Swiping upward
                    if (CurrentStep.GetSwipeDirection() == WorkflowStep.SwipeDirection.Up) {
                        if (_elementPos.y > CurrentStep.GetElementPos(CurrentStep.GetInteractiveElement(selectedElement.Element).GetRect().GetSiblingIndex()).y + CurrentStep.GetMinimumSwipeDistance()) {
                            ProgressEndSwipe(selectedElement.Element);
                        }
                    }
                }

            }
        }

        #region Grab Gamepad Handling
        // With auto-selection, pressing use on a targeted element releases any held element and
        // grabs the target's image.
        if (CurrentStep.GetGamepadBehaviour() == WorkflowStep.GamepadBehaviour.AutoSelectNextInteractive) {
            if (GamepadCursor.Get().GetCurrentTarget() != null) {
                if (GamepadCursor.Get().WasUsed()) {
                    if (selectedElement != null)
                        ReleaseElement();

                    GrabElement(GamepadCursor.Get().GetCurrentTarget().GetComponent<Image>());
                }
            }
        }
        else if (currentSwipingElement != null && CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.Grab && IsUsingGamepad()) {
            // Free gamepad grabs: the element is grabbed again when the centred cursor is within
            // the squared distance gamepadClickInputDistance of its anchored position.
            foreach (var _interactive in CurrentStep.GetInteractiveElements()) {
                if (_interactive.Element == currentSwipingElement) {
                    Vector2 _releasePosition = GetCursorPosition();
                    if (Vector2.SqrMagnitude(new Vector2(_releasePosition.x - CanvasRect.sizeDelta.x / 2f, _releasePosition.y - CanvasRect.sizeDelta.y / 2f) - _interactive.GetRect().anchoredPosition) < CurrentStep.gamepadClickInputDistance) {
                        GrabElement(_interactive.Element);
                        break;
                    }
                }
            }
        }
        #endregion
    }
    #endregion

    #region Steps Events
    /// <summary>
    /// Pointer clicks go straight to the current step.
    /// </summary>
    public void ProgressClick(Image _throughActor) {
        CurrentStep.Progress(_throughActor);
    }

    public void ProgressBeginSwipe(Image _throughActor) {
        // The image must belong to the current step, since its start position is read without a
        // null check; Grab steps then hand over to GrabElement, which replaces the handler built
        // here.
        currentSwipingElement = _throughActor;
        InteractiveElement _clickedElement = CurrentStep.GetInteractiveElement(_throughActor);
        selectedElement = _clickedElement;
        draggableHandler = new DraggableItem(_throughActor.rectTransform, _clickedElement.GetStartAnchoredPosition(), CurrentStep.GetSwipeDirection());

        switch (CurrentStep.GetWorkflowType()) {
            case WorkflowStep.WorkflowType.Swipe:
                startSwipingPos = draggableHandler.PanelPosition;
                break;
            case WorkflowStep.WorkflowType.Grab:
                GrabElement(_throughActor);
                break;
        }
    }

    public void ProgressEndSwipe(Image _throughActor) {
        // Releasing first lets OnRelease validate a grab. ReleaseElement clears draggableHandler,
        // so Progress runs here only when a handler remained without a dragged element.
        if (currentSwipingElement != null) {
            ReleaseElement();
        }
        currentSwipingElement = null;
        if (draggableHandler != null) {
            draggableHandler = null;
            CurrentStep.Progress(_throughActor);
        }
    }
    #endregion

    // Launch next steps.
    // Check if the WorkflowStep list is not over
    // 	If the task is complete, invoke the onComplete event
    // Else progress in the step workflow with the next step
    private void OnStepEnd() {
        if (InputManager.selectInput == InputManager.control.GAMEPAD && _selectedButton != null)
            _selectedButton.Select();
        currentStepIndex++;
        if (currentStepIndex >= steps.Count) {
            // Writes true through key_completedTasks and saves it before onComplete schedules the
            // close and the task is marked complete.
            key_completedTasks.storeBool(true).save();
            onComplete?.Invoke(true);
            _task.CompleteTask();
        }
        else {
            // The next step is reset, begun and configured as in OnEnable, except that a
            // SubTask_IO step is not opened automatically here and the cursor state is set before
            // gamepad selection.
            CurrentStep.ResetStep(this, transform, soundSource);
            // Harmless if already subscribed, since OnEnd keeps a single registration.
            CurrentStep.OnEnd += OnStepEnd;
            CurrentStep.BeginStep();
            // Static gamepad elements start a Grab step at their stored start position.
            if (CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.Grab) {
                foreach (var element in CurrentStep.GetInteractiveElements()) {
                    if (element.gamepadPositionIsStatic)
                        element.GetRect().anchoredPosition3D = element.GetStartAnchoredPosition();
                }
            }
            initResetCursorPosY = resetCursorPositionY;
            if (CurrentStep.NeedToResetCursorPositionOnBegin()) {
                GamepadCursor.Get().SetOriginPosition(CanvasRect.rect.center);
                GamepadCursor.Get().JumpToCursorOrigin();
            }

            switch (CurrentStep.GetWorkflowType()) {
                case WorkflowStep.WorkflowType.Click:
                case WorkflowStep.WorkflowType.Grab:
                    if (InputManager.selectInput == InputManager.control.MOUSE || InputManager.selectInput == InputManager.control.GAMEPAD) {
                        resetCursorPositionY = panelHeightResolutionRatio / curFrame.rect.height;
                    }
                    break;
                case WorkflowStep.WorkflowType.Swipe:
                    if (InputManager.selectInput == InputManager.control.MOUSE || InputManager.selectInput == InputManager.control.GAMEPAD) {
                        resetCursorPositionY = -(panelHeightResolutionRatio / curFrame.rect.height);
                    }
                    break;
            }

            GamepadCursor_Settings.Get().SetCursorState(CurrentStep.GetWorkflowType());

            if (gamepadState == GamepadState.Connected) {
                if (CurrentStep.GetGamepadBehaviour() == WorkflowStep.GamepadBehaviour.AutoSelectNextInteractive) {
                    GamepadSelectNextElement();
                }
                else {
                    resetCursorPositionY = initResetCursorPosY;
                }
            }
        }
    }

    private void OnTaskEnd() {
        Close();
    }

    #region Grab Behaviour Methods
    public void GrabElement(Image _draggableElement) {
        // Applies only to Grab steps; with a gamepad, it applies only when the cursor's use flag
        // is clear or the step auto-selects.
        if (CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.Grab && (GamepadCursor.Get().WasUsed() == false || CurrentStep.GetGamepadBehaviour() == WorkflowStep.GamepadBehaviour.AutoSelectNextInteractive)) {

            currentSwipingElement = _draggableElement;
            var _clickedElement = CurrentStep.GetInteractiveElement(_draggableElement);
            if (CurrentStep.GetGrabStyle() == WorkflowStep.GrabStyle.StackUpObjects) {
                // Only the last sibling among the step's elements can be lifted. Example: with
                // four elements, sibling indexes 0 to 2 end the pending swipe on selectedElement
                // and return, and only index 3 is grabbed.
                if (currentSwipingElement.rectTransform.GetSiblingIndex() < CurrentStep.GetInteractiveElements().Length - 1) {
                    ProgressEndSwipe(selectedElement.Element);
                    return;
                }
            }

            selectedElement = _clickedElement;
            // Grab handlers carry the image and the rigidbody flag; stacking brings the element to
            // the front instead of clamping it.
            draggableHandler = new DraggableItem(_draggableElement.rectTransform, _clickedElement.GetStartAnchoredPosition(), CurrentStep.GetSwipeDirection(), true, _draggableElement, CurrentStep.IsGrabIgnoreRigidbody());

            if (CurrentStep.GetGrabStyle() == WorkflowStep.GrabStyle.StackUpObjects) {
                draggableHandler.SetToFront();
            }
            else {
                if (draggableHandler != null && CurrentStep.IsGrabClamped())
                    draggableHandler.StartClampArea(_clickedElement.GetStartAnchoredPosition(), CanvasRect.sizeDelta, CurrentStep.GetGrabClampedOffset());
            }

            // The step acts on this only for gamepad ReleaseInRect grabs.
            CurrentStep.OnGrab(_clickedElement, InputManager.selectInput == InputManager.control.GAMEPAD);
        }
    }

    public void ReleaseElement() {
        if(currentSwipingElement != null)
        {
            // OnRelease runs while the element is still active; ResetInteraction afterwards may
            // deactivate it.
            draggableHandler.OnDragElementEnd(out Vector2 _endElementPos);
            if (CurrentStep.GetInteractiveElement(selectedElement.Element) != null) {

                CurrentStep.OnRelease(selectedElement, InputManager.selectInput == InputManager.control.GAMEPAD);
                selectedElement.ResetInteraction(CurrentStep.autoDisableInteractiveElements);
            }
            // Clearing all three ends the drag for Update and ProgressEndSwipe.
            selectedElement = null;
            currentSwipingElement = null;
            draggableHandler = null;
        }
    }
    #endregion

    // Return clamped position of a draggable element according to a box region around the bounding box center (on the current Anchored Canvas)
    private Vector2 ClampGrabPosition(Vector2 _position, Vector2 _offset) {
        // Works in fractions of the canvas size measured from half its width and height. Example:
        // a 1000-wide canvas with an x offset of 100 gives a factor of 0.1, so x 520 (fraction
        // 0.02) becomes 600 and x 1450 (fraction 0.95) becomes 1400; y follows the same rule.
        Vector2 _modifiedPosition = _position;
        Vector2 _offsetFactor = new Vector2(_offset.x / CanvasRect.sizeDelta.x, _offset.y / CanvasRect.sizeDelta.y);

        // Modify position X with the left border of the clamping
        if ((_position.x - CanvasRect.sizeDelta.x / 2f) / CanvasRect.sizeDelta.x < _offsetFactor.x) {
            _modifiedPosition.x = _offsetFactor.x * CanvasRect.sizeDelta.x + CanvasRect.sizeDelta.x / 2f;
        }
        // Modify position X with the right border of the clamping
        else if ((_position.x - CanvasRect.sizeDelta.x / 2f) / CanvasRect.sizeDelta.x > 1f - _offsetFactor.x) {
            _modifiedPosition.x = (1f - _offsetFactor.x) * CanvasRect.sizeDelta.x + CanvasRect.sizeDelta.x / 2f;
        }

        // Modify position Y with the bottom border of the clamping
        if ((_position.y - CanvasRect.sizeDelta.y / 2f) / CanvasRect.sizeDelta.y < _offsetFactor.y) {
            _modifiedPosition.y = _offsetFactor.y * CanvasRect.sizeDelta.y + CanvasRect.sizeDelta.y / 2f;
        }
        // Modify position Y with the top border of the clamping
        else if ((_position.y - CanvasRect.sizeDelta.y / 2f) / CanvasRect.sizeDelta.y > 1f - _offsetFactor.y) {
            _modifiedPosition.y = (1f - _offsetFactor.y) * CanvasRect.sizeDelta.y + CanvasRect.sizeDelta.y / 2f;
        }

        return _modifiedPosition;
    }

    #region Gamepads
    public void OnGamepadConnected() {
    }

    public void OnGamepadDisconnected(bool closingPanel) {
        // Unless the panel is closing, clears the cursor's use flag and hides the click button.
        if (closingPanel == false) {

            GamepadCursor.Get().ResetUseRelease();
            ResetClickTimer();
        }
    }

    public void OnGamepadUpdate() {
        // Nothing happens after the last step.
        if (currentStepIndex >= steps.Count)
            return;

        if (CurrentStep.GetGamepadBehaviour() == WorkflowStep.GamepadBehaviour.AutoSelectNextInteractive) {
            // Deferred by 0.05 s through DOTween; the step is read when the call runs, not when it
            // is scheduled.
            DOVirtual.DelayedCall(.05f, () => {
                if (GamepadCursor.Get().GetCurrentTarget() != null) {
                    switch (CurrentStep.GetWorkflowType()) {
                        case WorkflowStep.WorkflowType.Click:
                        case WorkflowStep.WorkflowType.SubTask_IO:
                            // End of Step
                            if (GamepadCursor.Get().WasUsed()) {
                                // The flag is cleared first so the same press is not handled
                                // twice; the click result is discarded, so this opens a sub-panel
                                // but does not by itself progress a Click step.
                                GamepadCursor.Get().ResetUseRelease();
                                CurrentStep.SimulateClick(GamepadCursor.Get().GetCursorScreenPosition(), out _);
                                if (gamepadState == GamepadState.Connected)
                                    GamepadSelectNextElement();
                            }
                            break;
                    }
                }
                else if(CurrentStep.GetWorkflowType() == WorkflowStep.WorkflowType.Swipe) {
                    // A Swipe step with no target restarts the click timer on each such update.
                    StartClickTimer();
                }
            });
        }
        else {
            switch(CurrentStep.GetWorkflowType()) {
                case WorkflowStep.WorkflowType.Click:
                case WorkflowStep.WorkflowType.SubTask_IO:
                    // Without auto-selection, the timer starts only once, so the button shows
                    // gamepadClickDelay after the first update.
                    if (gamepadClickTimerRunning == false)
                        StartClickTimer();
                    break;
            }
        }
    }

    // Reset the cursor position to select the next interactable element
    private InteractiveElement GamepadSelectNextElement() {
        // The cursor returns to its origin first; Grab steps get no auto-selected element, and the
        // method returns null for them.
        GamepadCursor.Get().JumpToCursorOrigin();
        switch (CurrentStep.GetWorkflowType()) {
            case WorkflowStep.WorkflowType.Swipe:
            case WorkflowStep.WorkflowType.Click:
            case WorkflowStep.WorkflowType.SubTask_IO:
                InteractiveElement _target = CurrentStep.GetNextActiveInteractiveElement();
                if (_target != null) {
                    GamepadCursor.Get().SetAutoSelectTarget(_target.GetRect());
                }
                return _target;
            default:
                return null;
        }
    }
    #endregion

    #region Click Timer
    private void StartClickTimer() {
        // Restarting hides the button and sets the count back to zero.
        ResetClickTimer();
        gamepadClickTimerRunning = true;
    }

    private void ResetClickTimer() {
        gamepadClickTimer = 0f;
        gamepadClickTimerRunning = false;
        if (clickButton != null)
            clickButton.gameObject.SetActive(false);
    }
    #endregion

    #region Effects
    private void OnEffectSpawned(GameObject _effectInstance) {
        // Each spawned effect is watched by its own coroutine and kept in currentEffects.
        EffectInstance _newEffect = new EffectInstance(_effectInstance);
        Coroutine _loopToDestroyIt = StartCoroutine(C_DestroyEffect(_newEffect));
        _newEffect.LaunchCoroutine(_loopToDestroyIt);
        currentEffects.Add(_newEffect);
    }

    IEnumerator C_DestroyEffect(EffectInstance _effect) {
        // Deactivating an effect triggers its destruction; destroyed objects compare equal to null
        // in Unity, so the loop ends once the destruction has taken effect.
        while (_effect.Instance != null) {
            if (!_effect.Instance.activeInHierarchy) {
                Destroy(_effect.Instance);
                if (currentEffects.Contains(_effect))
                    currentEffects.Remove(_effect);
            }
            yield return null;
        }
        yield return null;
    }

    private void CleanAllEffects() {
        // Walks backwards so removals skip no entry; watchers are stopped before their objects are
        // destroyed, and entries whose object is already gone are still removed.
        for (int i = currentEffects.Count - 1; i >= 0; i--) {
            EffectInstance _effect = currentEffects[i];
            if (_effect.Instance != null) {
                if (_effect.LoopToDestroyIt != null)
                    StopCoroutine(_effect.LoopToDestroyIt);
                Destroy(_effect.Instance);
            }
            currentEffects.Remove(_effect);
        }
    }
    #endregion

    #region Getters
    public WorkflowStep GetWorkflowStep(int _index) {
        // Out-of-range indexes log an error and return null.
        if (_index < 0 || _index >= steps.Count) {
            Debug.LogError("Step " + _index + " doesn't exist !");
            return null;
        }

        return steps[_index];
    }

    public WorkflowStep GetWorkflowStep(WorkflowStep.WorkflowType type) {
        // Returns the first step of that type in list order, or a warning and null when none
        // exists.
        foreach (var item in steps) {
            if (item.GetWorkflowType() == type)
                return item;
        }
        Debug.LogWarning("No WorkflowStep exist with this type");
        return null;
    }

    #region Gamepad Cursor Interface
    public GamepadCursor GetGamepadCursor() {
        return GamepadCursor.Get();
    }

    /// <summary>
    /// Returns the position as the cursor reports it; callers subtract half the canvas size to
    /// centre it.
    /// </summary>
    public Vector2 GetCursorPosition() {
        return GamepadCursor.Get().GetCursorPosition();
    }
    #endregion
    #endregion
}
