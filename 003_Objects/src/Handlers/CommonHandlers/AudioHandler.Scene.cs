using UnityEngine.SceneManagement;

namespace Handlers.CommonHandlers
{
    public partial class AudioHandler
    {
        /// <summary>The scene the sound is playing in.</summary>
        public string SceneName => SceneManager.GetActiveScene().name;
    }
}
