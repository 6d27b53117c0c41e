using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Arcade
{
    /// <summary>
    /// The transition as the arcade games drive it: begin and end, played forwards or in reverse,
    /// with the finish reported apart for each direction.
    /// </summary>
    public partial class AnimatedPixelTransition
    {
        private bool playingReverse;
        private System.Action onForwardFinished;
        private System.Action onReverseFinished;

        /// <summary>The image covering the arcade screen while the transition runs.</summary>
        public Image Arcade => transitionImage;

        /// <summary>Raised when a forward run finishes.</summary>
        public event System.Action On_TransitionAnimationFinished
        {
            add { OnTransitionAnimationFinished += DispatchFinished; onForwardFinished -= value; onForwardFinished += value; }
            remove { onForwardFinished -= value; }
        }

        /// <summary>Raised when a reverse run finishes.</summary>
        public event System.Action On_ReverseTransitionAnimationFinished
        {
            add { OnTransitionAnimationFinished += DispatchFinished; onReverseFinished -= value; onReverseFinished += value; }
            remove { onReverseFinished -= value; }
        }

        /// <summary>The forward (show) run finished, as CarnyCommand names it.</summary>
        public event System.Action OnTransitionShowFinished
        {
            add => On_TransitionAnimationFinished += value;
            remove => On_TransitionAnimationFinished -= value;
        }

        // Plays forwards, or in reverse when asked, remembering the direction for the finish event.
        public void PlayReverse(bool _runInReverse)
        {
            playingReverse = _runInReverse;
            Play(_runInReverse);
        }

        public void BeginTransition() => PlayReverse(false);

        public void EndTransition() => Stop();

        // Plays the transition as its button does when pressed.
        public void FakeButtonPressed() => BeginTransition();

        private void DispatchFinished()
        {
            if (playingReverse) onReverseFinished?.Invoke();
            else onForwardFinished?.Invoke();
        }
    }
}
