/*
 * Counter button that fills and drains a charge on each physics step. SetActive(true) locks the
 * counter and adds the increase rate each step until maxCharge, which fires onFill and stops the
 * fill. While inactive, the charge drains by the decrease rate down to minCharge, which fires
 * onEmpty. The shown count is the charge truncated to int. The limits and rates default to zero,
 * so they must be set through the setters before use.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public class UIChargeButton : UICounterButton
    {
        private float increaseChargeRate;
        private float decreaseChargeRate;
        private int maxCharge;
        private int minCharge;
        private int minInteractableCharge;
        private bool active;
        private float chargeCounter;
        public UnityEvent onFill, onEmpty;

        override public bool Interactable
        {
            // Reads always report false here; writes still reach the base button.
            get => false;
            set => base.Interactable = value;
        }

        void FixedUpdate()
        {
            if (active)
            {
                chargeCounter += increaseChargeRate;
                // Truncation example: a rate of 0.4 gives charges of 0.4, 0.8 and 1.2, shown as 0,
                // 0 and 1.
                SetCount((int)(chargeCounter));

                if (chargeCounter >= maxCharge)
                {
                    onFill.Invoke();
                    SetActive(false);
                }
            }
            else
            {
                if (chargeCounter <= minCharge) return;
                chargeCounter -= decreaseChargeRate;
                SetCount((int)(chargeCounter));

                // The charge is held at minCharge once reached, so onEmpty fires once per drain.
                if (chargeCounter <= minCharge)
                {
                    chargeCounter = minCharge;
                    SetActive(false);
                    onEmpty.Invoke();
                    return;
                }
                else if (GetCurrentCount() < minInteractableCharge) UnlockButton();
            }

        }

        public void SetActive(bool _active)
        {
            if(_active){
                LockButton();
            } else {
                UnlockButton();
                SetCount((int) chargeCounter);
            }

            active = _active;
        }

        public bool GetActive() => active;
        public void SetMaxCharge(int _maxCharge) => maxCharge = _maxCharge;
        public void SetMinCharge(int _minCharge) => minCharge = _minCharge;
        public void SetMinInteractableCharge(int _minInteractableCharge) => minInteractableCharge = _minInteractableCharge;
        public void SetIncreaseChargeRate(float _increaseChargeRate) => increaseChargeRate = _increaseChargeRate;
        public void SetDecreaseChargeRate(float _decreaseChargeRate) => decreaseChargeRate = _decreaseChargeRate;
    }
}
