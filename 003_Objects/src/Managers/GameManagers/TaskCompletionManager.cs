/*
 * Completing any task ends the local player's game: it sets the player's state to ENDED and loads
 * the main menu scene.
 */
using Managers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Managers.GameManagers
{
    public class TaskCompletionManager : MonoBehaviour {
        public void CompleteTask(string taskId) {
            PlayerManager.Instance.ChangePlayerState(EPlayerState.ENDED);

            SceneManager.LoadScene("MainMenu");
        }
    }
}
