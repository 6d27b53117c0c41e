using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>
    /// The tutorial manager's parts the pickup spawner uses: the manager of the scene, whether the
    /// lobby tutorial runs, and the reset of the tutorial's pickups.
    /// </summary>
    public partial class TutorialManager
    {
        private static TutorialManager instance;

        /// <summary>The tutorial manager of the scene (null when there is none).</summary>
        public static TutorialManager Instance
        {
            get
            {
                if (instance == null)
                    instance = FindObjectOfType<TutorialManager>();
                return instance;
            }
        }

        /// <summary>Whether the tutorial is played in the lobby (before a game has started).</summary>
        public bool IsInALobbyTutorial =>
            GameManager.Instance != null && GameManager.Instance.isInTutorial && GameManager.Instance.IsInLobby();

        /// <summary>
        /// Shows every tutorial pickup of the scene again and makes it collectable, so the
        /// tutorial's pickup steps can be played from the start.
        /// </summary>
        public void ResetAllPickupMode()
        {
            foreach (TutorialPickup pickup in FindObjectsOfType<TutorialPickup>(true))
            {
                pickup.Show();
                pickup.TogglePickupCollider(true);
            }
        }
    }
}
