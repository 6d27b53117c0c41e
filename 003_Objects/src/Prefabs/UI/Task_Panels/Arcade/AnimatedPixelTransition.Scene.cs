/*
 * Loads a scene once the transition animation reports that it has finished.
 */
namespace Prefabs.UI.Task_Panels.Arcade
{
    public partial class AnimatedPixelTransition
    {
        /// <summary>Plays the transition forwards, then loads the named scene.</summary>
        public void TransitionToScene(string sceneName)
        {
            void Load()
            {
                // Unsubscribes itself first, so it runs once and later transitions do not load the
                // scene again.
                On_TransitionAnimationFinished -= Load;
                UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
            }
            // Subscribed before BeginTransition, so a finish raised straight away is not missed.
            On_TransitionAnimationFinished += Load;
            BeginTransition();
        }
    }
}
