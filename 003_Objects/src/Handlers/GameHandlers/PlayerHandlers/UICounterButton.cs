/*
 * Button that carries a whole-number count, drawn as text over a background. Changes go through
 * SetCount, which clamps to zero and hides the counter at zero. Only when the interactable
 * override is on does SetCount also enable or disable the button. ++ and -- step the count unless
 * LockButton was called, and UnlockButton reapplies the current count. SetupTargetPredicate
 * registers a listener that records the target object from a component of type T.
 */
using System;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UICounterButton : UIButton
    {
        [SerializeField] private TextMeshProUGUI counterText;
        [SerializeField] private Image counterTextBackground;

        protected int currentCount;
        protected bool lockButton;

        private bool interactableOverride;

        #region PROPERTIES
        public override bool Interactable
        {
            // Interactable only if the underlying view is and the override flag is set.
            get => view.Interactable && interactableOverride;
            set => base.Interactable = value;
        }

        public override bool Visible
        {
            get => base.Visible;
            set => base.Visible = value;
        }
        #endregion

        #region OPERATORS
        public static UICounterButton operator ++(UICounterButton button)
        {
            // A locked button ignores the step, but the operator still returns the same button.
            if (!button.lockButton) button.SetCount(button.currentCount + 1);

            return button;
        }

        public static UICounterButton operator --(UICounterButton button)
        {
            if (!button.lockButton) button.SetCount(button.currentCount - 1);

            return button;
        }
        #endregion

        public virtual bool InteractablePrerequisite() => currentCount > 0;

        public override void SetupTargetPredicate<T>(Func<T, bool> predicate = null)
        {
            if (predicate != null)
            {
                PersonalComponentManager.ListenForReferencingDelegate<T>(
                    (core) =>
                    {
                        // A failing predicate leaves the previous target in place, yet the button
                        // is still marked ready.
                        if (predicate.Invoke(core)) target = core.gameObject;

                        isReadyForInteraction = true;
                    });
            }
            else
            {
                PersonalComponentManager.ListenForReferencingDelegate<T>(
                    (core) =>
                    {
                        target = core.gameObject;
                        isReadyForInteraction = true;
                    });
            }

            isTracking = true;
        }

        public void SetCount(int newCount, bool checkToChangeInteractable = true)
        {
            currentCount = newCount;

            // Example: a count of 1 decremented to 0, or set to -3, stores 0 and hides the
            // counter.
            if (currentCount <= 0)
            {
                currentCount = 0;
                CheckToRemoveCounter();

                if (checkToChangeInteractable && interactableOverride) Interactable = false;
            }
            else
            {
                counterText.color = Color.white;
                counterText.text = "" + currentCount;
                counterText.gameObject.SetActive(true);
                counterTextBackground.gameObject.SetActive(true);

                if (checkToChangeInteractable && interactableOverride) Interactable = true;
            }
        }

        private void CheckToRemoveCounter()
        {
            counterText?.gameObject.SetActive(false);
            counterTextBackground?.gameObject.SetActive(false);

            counterText.text = "0";
        }

        public int GetCurrentCount() => currentCount;

        public void LockButton() => lockButton = true;

        public void UnlockButton()
        {
            lockButton = false;
            // Reapplies the count so the display and interactable state match it after the lock is
            // lifted.
            SetCount(currentCount);
        }

        /// <summary>
        /// Without this flag, SetCount never toggles Interactable and the getter reports false.
        /// </summary>
        public void SetInteractableOverride(bool state) => interactableOverride = state;
    }
}
