using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// The scene's player of system sound effects (lever clicks, lamps lighting) that panels play
    /// through one shared source. Made on first use where the scene holds none.
    /// </summary>
    public partial class SceneManager : MonoBehaviour
    {
        private static SceneManager instance;

        [SerializeField] private AudioSource systemSFXPlayerInScene;

        public static SceneManager Instance
        {
            get
            {
                if (!instance) instance = FindObjectOfType<SceneManager>();
                if (!instance) instance = new GameObject(nameof(SceneManager)).AddComponent<SceneManager>();
                return instance;
            }
        }

        public AudioSource SystemSFXPlayerInScene =>
            systemSFXPlayerInScene ? systemSFXPlayerInScene : systemSFXPlayerInScene = gameObject.AddComponent<AudioSource>();
    }
}
