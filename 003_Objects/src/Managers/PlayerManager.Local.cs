using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The local player's object.</summary>
        [SerializeField] private GameObject localPlayerPrefab;

        /// <summary>Makes the local player in the scene of the name.</summary>
        public GameObject CreateLocalPlayer(string sceneName)
        {
            if (localPlayerPrefab == null)
                return null;
            GameObject player = Instantiate(localPlayerPrefab);
            Scene scene = SceneManager.GetSceneByName(sceneName);
            if (scene.IsValid())
                SceneManager.MoveGameObjectToScene(player, scene);
            return player;
        }
    }
}
