using UnityEngine;
using Managers;
using UnityEngine.SceneManagement;

/// <summary>
/// A trigger script for an Islet behind a closed door, that gives an Achievement upon checking of the islet.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public partial class AchievementTrigger : MonoBehaviour
{
    [SerializeField] private int achievementID;

    private bool gaveAchievement = false;

    private void Start()
    {
        /// If the player is in inside the gameplay UI, and is in the topdown scene, instantly give the Achievement since they have entered for some odd reason
        if (LevelManager.Instance.IsInGameplayUI && SceneManager.GetActiveScene().name == "Islet_Night" && AchievementManager.m_instance.GetAchievementState(achievementID) != AchievementData.AchievementState.COMPLETED)
        {
            LetterBoxUIManager.Instance.OnStateChange += AchievementCall;
        }
    }

    private void OnDestroy()
    {
        /// Unregister the Delegate
        if (LevelManager.Instance.IsInGameplayUI && SceneManager.GetActiveScene().name == "Islet_Night" && AchievementManager.m_instance.GetAchievementState(achievementID) != AchievementData.AchievementState.COMPLETED)
        {
            LetterBoxUIManager.Instance.OnStateChange -= AchievementCall;
        }
    }

    /// <summary>
    /// On Enter Trigger, gives the Player the spawned Achievement
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Grants at most once per instance through the flag, even if the collider is entered
        // repeatedly before completion is recorded.
        if (AchievementManager.m_instance.GetAchievementState(achievementID) != AchievementData.AchievementState.COMPLETED)
        {
            if (!gaveAchievement)
            {
                AchievementCall();
                gaveAchievement = true;
            }
        }
        else
        {
            // Entering after completion clears the achievement again, so alternate visits toggle
            // between granting and resetting.
            ResetAchievement();
        }
    }

    /// <summary>
    /// Resets the Player's Achievement if they currently have the Achievements, this is for debug purposes.
    /// </summary>
    public void ResetAchievement()
    {
        AchievementManager.m_instance.ResetAchievements(achievementID);
    }
}
