/*
 * Wraps a UI Button so that clicks, press-and-hold and target-driven enabling all go through one
 * component. Awake replaces the Button's click listeners with one that checks Interactable and
 * then raises OnClickPre and onClick. Pointer down and up start and stop a hold. While a hold
 * runs, Update advances a timer, grows and recolours the gauge, raises onHeld every frame and ends
 * the hold itself at MaxHoldTime; ReleaseHold reports the result through onReleased. Setting
 * Interactable notifies OnInteractableChanged subscribers, and SetupTargetPredicate lets the
 * TargetUpdater set Interactable from whether a valid target exists.
 */
using System;
using System.Linq;
using Handlers.GameHandlers.TaskHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public delegate void InteractableChanged(bool isActive);

        public GameObject keyOverlay;
        public GameObject leftTutorialArrow;
        public GameObject rightTutorialArrow;
        private Image keyOverlayImage;
        protected Button button;
        private TextMeshProUGUI keybindText;
        public UnityEvent onClick;
        // Both are used for button hold
        public UnityEvent onPressed;
        public FloatUnityEvent onHeld;
        public FloatUnityEvent onReleased;
        public Image holdGaugeImage;
        /// <summary>
        /// The gauge scale runs from the min value at the start of a hold to the max value when the
        /// hold completes; see Update.
        /// </summary>
        private const float HOLD_GAUGE_MAX_SCALE = 0.57f;
        private const float HOLD_GAUGE_MIN_SCALE = 0.3f;
        /// <summary>
        /// Seconds a hold must last. A value of 0 also suppresses the failed-release event in
        /// ReleaseHold.
        /// </summary>
        private float maxHoldTime;
        /// <summary>
        /// Set only by Update, once a press has lasted a frame with a gauge present. ReleaseHold
        /// uses it to tell a real hold from a tap.
        /// </summary>
        private bool isHeld;
        /// <summary>
        /// Set by TriggerHold and cleared by ReleaseHold.
        /// </summary>
        private bool isButtonPressed;
        private float holdTimer;

        /// <summary>
        /// Not serialized, so each instance builds its own updater when it is constructed.
        /// </summary>
        [NonSerialized]
        public TargetUpdater targetUpdater = new();
        public InputManager.EInputAction_GameControls keybind;
        public ControllerBindShower controllerBindShower;
        /// <summary>
        /// Backing delegate for the event below, whose accessors add the duplicate checks.
        /// </summary>
        private InteractableChanged onInteractableChanged;

        public event InteractableChanged OnInteractableChanged
        {
            add
            {
                // A handler already in the invocation list is not added a second time.
                if (onInteractableChanged != null && onInteractableChanged.GetInvocationList().Contains(value)) return;
                onInteractableChanged += value;
                // A new subscriber is called at once with the current state, so it needs no
                // separate initial read.
                value(Interactable);
            }

            remove
            {
                // Removing a handler that was never added does nothing.
                if (onInteractableChanged == null || !onInteractableChanged.GetInvocationList().Contains(value)) return;
                onInteractableChanged -= value;
            }
        }

        public virtual bool Interactable
        {
            get => button.interactable;

            set
            {
                // Listeners hear only real changes; setting the same value again is ignored.
                if (button.interactable == value) return;
                button.interactable = value;
                onInteractableChanged?.Invoke(button.interactable);
            }
        }

        /// <summary>
        /// Also shows or hides the key overlay image. It relies on keyOverlayImage from Awake, so
        /// keyOverlay must be assigned.
        /// </summary>
        public virtual bool Visible
        {
            get => gameObject.activeSelf;


            set
            {
                gameObject.SetActive(value);
                if (value)
                {
                    keyOverlayImage.enabled = true;
                    return;
                }

                keyOverlayImage.enabled = false;
            }
        }

        public virtual Sprite Sprite
        {
            //In-case we ever need to access what sprite is this button showing
            get
            {
                return keyOverlayImage.sprite;
            }
            set
            {
                keyOverlayImage.sprite = value;
            }
        }

        public float MaxHoldTime
        {
            get => maxHoldTime;
            set => maxHoldTime = value;
        }

        public bool IsHeld => isHeld;

        public bool IsButtonPressed => isButtonPressed;

        protected void Awake()
        {
            var btn = GetComponent<Button>();
            // Requires a Button on the same GameObject; the other members all read button.
            button = btn;

            if (keyOverlay != null)
                keyOverlayImage = keyOverlay.GetComponent<Image>();

            // Starts the hold gauge empty.
            if (holdGaugeImage != null)
                holdGaugeImage.fillAmount = 0;
            
            controllerBindShower = GetComponent<ControllerBindShower>();

            // Inspector listeners on the Button are dropped so that only this component's events
            // run on a click. This is done on waking, so the listeners a role adds to the Button
            // once the button is made stay.
            button.onClick.RemoveAllListeners();
            // Because this listener re-checks Interactable, invoking button.onClick directly still
            // does nothing on a non-interactable button.
            button.onClick.AddListener(() =>
            {
                // Only an interactable button clicks (a cooldown button once its cooldown is over).
                if (!Interactable) return;
                OnClickPre?.Invoke();
                onClick?.Invoke();
                if (onClick == null)
                {
                    onPressed?.Invoke();
                }
            });
        }

        /// <summary>
        /// Clicks from code, but only when the button's own flag and Selectable.IsInteractable both
        /// allow it. The click listener then checks Interactable again.
        /// </summary>
        public void OverwolfClick()
        {
            if (!CanInteract()) return;
            button.onClick.Invoke();
        }

        /// <summary>
        /// Drops every click listener, including the one added in Awake.
        /// </summary>
        private void OnDestroy()
        {
            button.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// Installs an update action, replacing any earlier one. The action re-validates
        /// currentTarget as T for the local entity and sets Interactable to whether it survived.
        /// The Func is wrapped into the Predicate that IsTargetValid takes; null means no extra
        /// condition. A rejected target is replaced by null, so it stays null until something else
        /// sets currentTarget.
        /// </summary>
        public virtual void SetupTargetPredicate<T>(Func<T, bool> predicate = null) where T : MonoBehaviour
        {
            targetUpdater.AddTargetPredicate(() =>
            {
                targetUpdater.currentTarget = TargetUpdater.IsTargetValid(PlayableEntity.Instance, targetUpdater.currentTarget as MonoBehaviour, false, true, predicate != null ? new Predicate<T>(predicate) : null);
                Interactable = targetUpdater.currentTarget != null;
            });
        }

        protected virtual void Update()
        {
            // Without a gauge image nothing happens here, so such buttons never reach the held
            // state.
            if (holdGaugeImage == null)
                return;

            // Hold button code
            if (!isButtonPressed)
                return;

            holdTimer += Time.deltaTime;

            // Example: maxHoldTime 2 and holdTimer 1 give progress 0.5, a fill of 0.5, a colour
            // halfway between the two gauge colours, and a scale of LerpUnclamped(0.3, 0.57, 0.5)
            // = 0.435. With maxHoldTime 0 the division is infinite, and the hold ends in this same
            // frame.
            var progress = holdTimer / maxHoldTime;
            holdGaugeImage.fillAmount = progress;
            holdGaugeImage.color = Color.Lerp(Globals.ButtonHoldGaugeFillFromColor, Globals.ButtonHoldGaugeFillToColor, progress);

            var fillNormalized = Mathf.LerpUnclamped(HOLD_GAUGE_MIN_SCALE, HOLD_GAUGE_MAX_SCALE, progress);
            holdGaugeImage.transform.localScale = new Vector2(fillNormalized, fillNormalized);

            // Marks the press as a hold from its first frame, so a later release reports the time
            // held.
            isHeld = true;
            onHeld?.Invoke(holdTimer);

            // Ending the hold here resets the state, so the following pointer-up finds nothing
            // pressed and raises no event.
            if (holdTimer >= maxHoldTime)
                ReleaseHold();
        }

        private bool CanInteract()
        {
            return button.interactable && button.IsInteractable();
        }

        public void OnPointerDown(PointerEventData eventData) => TriggerHold();

        public void OnPointerUp(PointerEventData eventData) => ReleaseHold();

        /// <summary>
        /// Ignored while the button cannot be interacted with.
        /// </summary>
        public void TriggerHold()
        {
            if (CanInteract()) isButtonPressed = true;
        }

        /// <summary>
        /// There are two outcomes. A press that never became a hold raises onReleased(0) when a
        /// hold time is set. A real hold resets the gauge fill and raises onReleased with the
        /// seconds held.
        /// </summary>
        public void ReleaseHold()
        {
            if (!isHeld)
            {
                if (maxHoldTime != 0 && isButtonPressed)
                {
                    // Play action failed sound
                    onReleased?.Invoke(0);
                }

                // Also clears a press released before Update ever saw it.
                isButtonPressed = false;
                return;
            }

            var heldTime = holdTimer;
            holdTimer = 0;
            holdGaugeImage.fillAmount = 0;

            isButtonPressed = false;
            isHeld = false;
            // The timer is reset before the event, so onReleased receives the held time captured beforehand.
            onReleased?.Invoke(heldTime);
        }

        /// <summary>
        /// Both arrows are forced off when the tutorial setting is off or the BASIC_KEY mission is
        /// done. Otherwise each arrow shows only when requested and when its own
        /// ButtonVisibilityOverwrite allows it.
        /// </summary>
        public void SetTutorialArrowActive(bool active)
        {
            if (!SettingEntity.TutorialActive.Value || MissionHandler.HasMissionBeenCompleted(MissionType.BASIC_KEY))
            {
                leftTutorialArrow.SetActive(false);
                rightTutorialArrow.SetActive(false);
            }
            else
            {
                leftTutorialArrow.SetActive(leftTutorialArrow.GetComponent<ButtonVisibilityOverwrite>().ShouldBeVisible() && active);
                rightTutorialArrow.SetActive(rightTutorialArrow.GetComponent<ButtonVisibilityOverwrite>().ShouldBeVisible() && active);
            }
        }
    }
}
