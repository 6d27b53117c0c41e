/*
 * Plays a shader transition on a UI Image by writing a progress value into its material every
 * frame, and reports the end through a finish event that ignores duplicate subscriptions. Play
 * either runs forward from progress 0 along transitionCurve, or in reverse picks a sprite from
 * transitionData first and starts from 1 along transitionReverseCurve. Each direction runs as a
 * coroutine timed by transitionDuration, and the image takes raycasts while it runs. When a
 * transition ends, the component disables itself inside isSelfDisabling, so OnDisable can tell
 * this apart from an outside disable, which it turns into Stop.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade
{
    public partial class AnimatedPixelTransition : MonoBehaviour
    {

        // Shader properties cached
        private const string CST_SHADER_PARAMETER_PROGRESSION = "_Progress";

        [Separator("Refs", true)]
        [SerializeField] private AnimatedPixelTransitionData transitionData;
        [SerializeField] private Image transitionImage;

        [Separator("Tweaks", true)]
        [SerializeField] private bool useRandomAnimation;
        [SerializeField] private AnimatedPixelTransitionData.EAnimation transitionAnimation;
        /// <summary>
        /// Read directly by both coroutines, so a value of 0 or less skips the ramp and goes
        /// straight to the end steps.
        /// </summary>
        [SerializeField] private float transitionDuration = 1.0f;
        [Tooltip("Useful if you want to wait a little bit more after the animation ends.")]
        [SerializeField] private float transitionDurationOffset = 0;
        /// <summary>
        /// Maps normalized time (timer / transitionDuration) to shader progress for forward plays;
        /// the reverse curve does the same for reverse plays.
        /// </summary>
        [SerializeField] private AnimationCurve transitionCurve;
        [SerializeField] private AnimationCurve transitionReverseCurve;

        // Runtime
        private System.Action onTransitionAnimationFinished;
        /// <summary>
        /// Without this flag, the component's own disables would run Stop from OnDisable and raise
        /// the finish event a second time.
        /// </summary>
        private bool isSelfDisabling;


        #region Getters/Setters.
        public event System.Action OnTransitionAnimationFinished
        {
            add
            {
                // A delegate that is already subscribed is not added again, so it fires once per
                // finish.
                if (onTransitionAnimationFinished == null || !onTransitionAnimationFinished.GetInvocationList().Contains(value))
                    onTransitionAnimationFinished += value;
            }
            remove { onTransitionAnimationFinished -= value; }
        }
        #endregion

        /// <summary>
        /// An outside disable ends any running transition through Stop, which raises the finish
        /// event and resets progress to 1.
        /// </summary>
        private void OnDisable() { if (!isSelfDisabling) Stop(); }

        #region External Actions.
        /**
      * Play()
      *
      * Play the current transition.
      *
      * @param _runInReverse: Play the transition in reverse or not?
      */
        public void Play(bool _runInReverse = false)
        {
            // Stop coroutine if radio transition is running
            StopAllCoroutines();

            // Triggers onTransitionAnimationFinished event and return.
            if (transitionAnimation == AnimatedPixelTransitionData.EAnimation.None)
            {
                // With no animation selected, the finish is reported at once and the material is
                // never touched.
                onTransitionAnimationFinished?.Invoke();
                isSelfDisabling = true;
                enabled = false;
                isSelfDisabling = false;
                return;
            }

            // Make sure the component is enabled
            enabled = true;

            // Case of inverse animation
            if (_runInReverse)
            {
                if (useRandomAnimation)
                {
                    Sprite _img;
                    if (!transitionData.GetRadioSpriteOfAnimation(out _img))
                    {
                        // This disable is not wrapped in isSelfDisabling, so on an active object
                        // OnDisable runs Stop, which still raises the finish event and sets
                        // progress to 1.
                        enabled = false;
                        return;
                    }

                    // Update sprite
                    transitionImage.sprite = _img;
                }
                else
                {
                    // In named mode the referenced data is validated first, then the sprite of
                    // transitionAnimation is requested.
                    if (!transitionData.IsValidReferencedData(AnimatedPixelTransitionData.CST_ERROR_PREFIX_METHOD))
                    {
                        enabled = false;
                        return;
                    }

                    Sprite _img;
                    if (!transitionData.GetRadioSpriteOfAnimation(out _img, useRandomAnimation, transitionAnimation))
                    {
                        Debug.LogError(AnimatedPixelTransitionData.GetErrorTitlePrefix(AnimatedPixelTransitionData.CST_ERROR_PREFIX_METHOD, "Play()") + AnimatedPixelTransitionData.CST_ERROR_PREFIX_ANIM + " " + "Can't get the sprite of the animation named " + transitionAnimation + " in " + transitionData.name + ".");
                        enabled = false;
                        return;
                    }

                    // Update sprite
                    transitionImage.sprite = _img;
                }

                // Reset animation state
                transitionImage.material.SetFloat(CST_SHADER_PARAMETER_PROGRESSION, 1);
                // Reverse starts fully at progress 1, and the image catches raycasts so UI behind
                // it gets no clicks until the ramp ends.
                transitionImage.raycastTarget = true;

                StartCoroutine(C_ReverseTransition(transitionDuration));
            }
            else
            {
                // Reset animation state
                transitionImage.material.SetFloat(CST_SHADER_PARAMETER_PROGRESSION, 0);
                // Forward starts at progress 0 and keeps the image's current sprite.
                transitionImage.raycastTarget = true;

                StartCoroutine(C_Transition(transitionDuration));
            }
        }

        /**
         * Stop()
         *
         * End the current transition.
         *
         * @param _setProgress : to what the transition progress is set once it's stopped. By default set to its starting value (1).
         */
        public void Stop(float _setProgress = 1)
        {
            // Stop always raises the finish event, even if nothing was playing.
            StopAllCoroutines();
            onTransitionAnimationFinished?.Invoke();

            // Reset animation state
            transitionImage.material.SetFloat(CST_SHADER_PARAMETER_PROGRESSION, _setProgress);
            transitionImage.raycastTarget = false;

            isSelfDisabling = true;
            enabled = false;
            isSelfDisabling = false;
        }
        #endregion

        #region Data.
        IEnumerator C_Transition(float _duration)
        {
            float _timer = 0;

            // Execute transition
            while (_timer < transitionDuration)
            {
                // Time is added before sampling, so the first frame is already past 0. With a 1 s
                // duration and 0.4 s frames, the curve is sampled at 0.4, 0.8 and 1.2, and the
                // last sample lies past the curve's end.
                _timer += Time.deltaTime;
                
                transitionImage.material.SetFloat(CST_SHADER_PARAMETER_PROGRESSION, transitionCurve.Evaluate(_timer / transitionDuration));

                yield return null;
            }

            // Raycasts are released as soon as the ramp ends, before the optional extra wait.
            transitionImage.raycastTarget = false;

            if (transitionDurationOffset > 0)
                yield return new WaitForSeconds(transitionDurationOffset);

            // Disabling a MonoBehaviour does not stop its coroutines, so this one still reaches
            // the event below. Because the disable comes first, a handler that calls Play turns
            // the component back on.
            isSelfDisabling = true;
            enabled = false;
            isSelfDisabling = false;

            onTransitionAnimationFinished?.Invoke();
        }

        IEnumerator C_ReverseTransition(float _duration)
        {
            float _timer = 0;

            // Execute transition
            while (_timer < transitionDuration)
            {
                _timer += Time.deltaTime;

                transitionImage.material.SetFloat(CST_SHADER_PARAMETER_PROGRESSION, transitionReverseCurve.Evaluate(_timer / transitionDuration));

                yield return null;
            }

            transitionImage.raycastTarget = false;

            if (transitionDurationOffset > 0)
                yield return new WaitForSeconds(transitionDurationOffset);

            isSelfDisabling = true;
            enabled = false;
            isSelfDisabling = false;

            onTransitionAnimationFinished?.Invoke();
        }


        public float GetTransitionDuration() { return transitionDuration; }
        #endregion
    }
}
