using UnityEngine;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The sessions' loading screens and scenes.</summary>
        [SerializeField]
        public GameModesData gamemodesData;

        /// <summary>How the player chose to join the session; EMPTY until chosen.</summary>
        public NetworkGameController.ModeEnum ModeChoosen;

        /// <summary>The fade shown over the screen while a scene loads.</summary>
        [SerializeField]
        private GameObject fadeTransition;

        /// <summary>Takes the loading fade off the screen.</summary>
        public void RemoveFadeTransition()
        {
            if (fadeTransition != null)
                fadeTransition.SetActive(false);
        }
    }
}
