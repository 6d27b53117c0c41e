using UnityEngine;

namespace Sydevia.ApplicationCore.Controller
{
    /// <summary>
    /// The app's connector object (the one in the scene): it holds the audio source the menus play
    /// their one-off sounds on.
    /// </summary>
    public class Connector : MonoBehaviour
    {
        /// <summary>The connector in the scene; none before one wakes.</summary>
        public static Connector Instance { get; private set; }

        /// <summary>The shared audio source (the connector's own when none is set).</summary>
        public AudioSource source;

        private void Awake()
        {
            Instance = this;
            if (source == null) source = GetComponent<AudioSource>();
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }
    }
}
