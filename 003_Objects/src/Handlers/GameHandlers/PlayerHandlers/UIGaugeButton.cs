/*
 * Button driven by a float gauge reading that is clamped to a range, decays over time and enables
 * the button when the reading enters a sweet spot. Configure it through the chained SetRange,
 * SetSweetSpot and SetDecay calls, then mark it active. All bounds default to zero, so a reading
 * set before SetRange clamps to zero. Each physics step subtracts the decay quantity once
 * decayRate seconds have passed since the last write to Reading. Every write that changes the
 * value raises OnGaugeUpdate. Each frame, the text shows either a four-dot timing indicator or a
 * numeric figure.
 */
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIGaugeButton : UIButton
    {
        public delegate void GaugeUpdate();
        [SerializeField] private TextMeshProUGUI readingText;
        [SerializeField] private Image readingActiveBackground;

        private bool isActive;
        private float decayRate, decayQuantity;
        private float currentReading;
        private float minRange, maxRange;
        private float minSweetSpot, maxSweetSpot;
        private float lastDecayTime;
        private GaugeUpdate onGaugeUpdate;
        public event GaugeUpdate OnGaugeUpdate
        {
            add
            {
                // Adding the same delegate twice is ignored, so a listener runs once per update;
                // removal has no such check.
                if (onGaugeUpdate == null || !onGaugeUpdate.GetInvocationList().Contains(value)) onGaugeUpdate += value;
            }
            remove
            {
                onGaugeUpdate -= value;
            }
        }

        #region PROPERTIES
        public override bool Interactable
        {
            get => view.Interactable && isActive;
            set => base.Interactable = value;
        }

        public override bool Visible
        {
            get => base.Visible;
            set
            {
                base.Visible = value;

                if (readingText != null)
                {
                    // Showing the button resets the text to white; hiding keeps its current
                    // colour.
                    readingText.color = value ? Color.white : readingText.color;
                }
            }
        }

        public float Reading
        {
            get => currentReading;
            set
            {
                float previousReading = currentReading;
                currentReading = Mathf.Clamp(value, minRange, maxRange);
                // The decay timer restarts on every write, even when clamping leaves the value
                // unchanged. A reading stuck at minRange therefore keeps resetting the timer
                // without raising events.
                lastDecayTime = Time.time;

                if (currentReading != previousReading)
                {
                    onGaugeUpdate?.Invoke();

                    // The button is enabled when the reading enters the sweet spot from either
                    // side.
                    if (currentReading >= minSweetSpot && currentReading <= maxSweetSpot && !(previousReading >= minSweetSpot && previousReading <= maxSweetSpot))
                    {
                        Interactable = true;
                        OnReadingCrossedSweetSpot();
                    }
                    else if (!(currentReading >= minSweetSpot && currentReading <= maxSweetSpot) & previousReading >= minSweetSpot)
                    {
                        if (IsActive)
                        {
                            Interactable = false;
                        }
                    }
                }
            }
        }

        public bool InSweetSpot
        {
            // Both bounds are inclusive: with a sweet spot of 4 to 6, readings of 4 and 6 count as
            // inside.
            get => currentReading >= minSweetSpot && currentReading <= maxSweetSpot;
        }

        public bool IsActive
        {
            get => isActive;
            set => isActive = value;
        }

        public float MinRange
        {
            get => minRange;
        }

        public float MaxRange
        {
            get => maxRange;
        }

        public float MinSweetSpot
        {
            get => minSweetSpot;
        }

        public float MaxSweetSpot
        {
            get => maxSweetSpot;
        }

        public float DecayRate
        {
            get => decayRate;
        }

        public float DecayQuantity
        {
            get => decayQuantity;
        }

        public float LastDecayTime
        {
            set => lastDecayTime = value;
        }
        #endregion

        protected void Update()
        {
            if (isActive)
            {
                // isMoving and isComplaining come from the base button; the dot indicator is drawn
                // only while moving and not complaining.
                if (isMoving && !isComplaining)
                {
                    // index runs from about 0 to 4 over one decay period, since the period is
                    // split into quarters.
                    float index = (Time.time - lastDecayTime) / (decayRate / 4f);
                    readingText.richText = true;
                    readingText.text = "<align=center>" + (InSweetSpot ? "<i>" : "");

                    for (int i = 1; i <= 4; i++)
                    {
                        // Each dot's brightness falls off with its distance from index, clamped to
                        // 0.3..1. With index 2, dots 1 to 4 get 0.3, 0.3, 1 and 0.3, so only the
                        // third takes the top colour band.
                        float alpha = Mathf.Clamp(1.25f - Mathf.Abs(i - 1f - index), 0.3f, 1f);

                        // Brightness picks one of three colour tags: up to 0.5, up to 0.75, or
                        // above.
                        if (alpha <= .5f) readingText.text += "<color=#e20613>";
                        else if (alpha <= .75f) readingText.text += "<color=#ffc210>";
                        else readingText.text += "<color=#00e05b>";

                        readingText.text += ".";
                    }

                    readingText.text += (InSweetSpot ? "</i>" : "") + "</align>";
                }
                else
                {
                    readingText.color = Color.white;
                    readingText.text = "" + (Mathf.RoundToInt(currentReading + Time.fixedDeltaTime) / (maxSweetSpot - minSweetSpot / 2f));
                }
            }
        }

        protected void FixedUpdate()
        {
            base.FixedUpdate();

            if (isActive)
            {
                // Decay happens at most once per decayRate seconds, since the Reading write below
                // resets lastDecayTime.
                if (Time.time - lastDecayTime >= decayRate)
                {
                    Reading -= decayQuantity;
                }
            }
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        public UIGaugeButton SetRange(float minRange, float maxRange)
        {
            this.minRange = minRange;
            this.maxRange = maxRange;

            // Returns this so the setup calls can be chained.
            return this;
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        public UIGaugeButton SetSweetSpot(float minSweetSpot, float maxSweetSpot)
        {
            this.minSweetSpot = minSweetSpot;
            this.maxSweetSpot = maxSweetSpot;

            return this;
        }

        [System.Reflection.Obfuscation(Exclude = false)]
        [Beebyte.Obfuscator.ReplaceLiteralsWithName]
        public UIGaugeButton SetDecay(float decayRate, float decayQuantity)
        {
            this.decayRate = decayRate;
            this.decayQuantity = decayQuantity;

            return this;
        }

        private void OnReadingCrossedSweetSpot()
        {
            // The search includes inactive children, so a disabled tween is still found and
            // restarted.
            TweenColor tweenColor = GetComponentInChildren<TweenColor>(true);

            if (tweenColor)
            {
                switch (transitionType)
                {
                    case TransitionType.ColorTint:
                        {
                            tweenColor.Config.startColor = normalColor;
                            tweenColor.Config.endColor = highlightColor;
                            break;
                        }
                    case TransitionType.ColorTintToFade:
                        {
                            tweenColor.Config.startColor = fadeColor;
                            tweenColor.Config.endColor = highlightColor;
                            break;
                        }
                    // Sprite swap tweens between the same colour; other transition types leave the
                    // tween's colours as they were before restarting it.
                    case TransitionType.SpriteSwap:
                        tweenColor.Config.startColor = normalColor;
                        tweenColor.Config.endColor = normalColor;
                        break;
                }

                tweenColor.Restart();
                tweenColor.Tween();
            }
            else transitionBackgroundImage.color = highlightColor;
        }
    }
}
