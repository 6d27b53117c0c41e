using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The button's view (its Unity Button as shown), the target it tracks, and the colour
    /// transition of its background.
    /// </summary>
    public partial class UIButton
    {
        /// <summary>
        /// How the background shows that the button became usable.
        /// </summary>
        public enum TransitionType
        {
            ColorTint,
            ColorTintToFade,
            SpriteSwap
        }

        /// <summary>
        /// What the player sees of the button: the state of its Unity Button.
        /// </summary>
        public class ButtonView
        {
            private readonly UIButton owner;

            public ButtonView(UIButton owner) => this.owner = owner;

            public bool Interactable => owner.button != null && owner.button.interactable;
        }

        public TransitionType transitionType = TransitionType.ColorTint;
        public Color normalColor = Color.white;
        public Color highlightColor = Color.white;
        public Color fadeColor = new Color(1f, 1f, 1f, 0f);
        public Image transitionBackgroundImage;

        /// <summary>The object the button acts on, handed over by the target it tracks.</summary>
        protected GameObject target;
        protected bool isReadyForInteraction;
        /// <summary>While set, the target predicate runs on every physics step.</summary>
        protected bool isTracking;

        private ButtonView buttonView;
        private float complainUntil;

        protected ButtonView view => buttonView ??= new ButtonView(this);

        /// <summary>Whether the local player is moving.</summary>
        protected bool isMoving => PlayableEntity.Instance != null && PlayableEntity.Instance.IsRunning;

        /// <summary>Whether the button is showing an error (see ShowError).</summary>
        protected bool isComplaining => Time.time < complainUntil;

        public GameObject Target => target;
        public bool IsReadyForInteraction => isReadyForInteraction;

        /// <summary>
        /// Shows that the button can't be used right now, for the given number of seconds.
        /// </summary>
        public void ShowError(float seconds = 1f) => complainUntil = Time.time + seconds;

        protected void FixedUpdate()
        {
            if (isTracking) targetUpdater.updateAction?.Invoke();
        }
    }
}
