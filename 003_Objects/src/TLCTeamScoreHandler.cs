/*
 * Holds one team's lives consumed, kills and downs, which change only through the increment
 * methods and ResetScores, and shows a row of X images sized by SetTeamCount.
 */
using Managers.GameManagers;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TLCTeamScoreHandler : MonoBehaviour
{
    [SerializeField] private Image[] xImages;


    [SerializeField] private TextMeshProUGUI killsText;
    [SerializeField] private TextMeshProUGUI downsText;

    [HideInInspector] public int livesConsumed;
    [HideInInspector] public int killedPlayers;
    [HideInInspector] public int downedPlayers;

    public void SetTeamCount(int teamCount)
    {
        // Counts of 0, 1, or 5 and above remove this entry, and the return skips the loop because
        // Destroy takes effect later. Otherwise count plus one X images show outside the tutorial
        // and count inside it: a count of 3 outside needs at least four images.
        if (teamCount == 1 || teamCount == 0 || teamCount >= 5)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        int adder = GameManager.Instance.isInTutorial ? 0 : 1;
        for (int i = 0; i < teamCount + adder; ++i)
            xImages[i].gameObject.SetActive(true);
    }

    public void RemoveLife()
    {
        ++livesConsumed;
    }

    public void AddKill()
    {
        ++killedPlayers;
    }

    public void AddDown()
    {
        ++downedPlayers;
    }

    public void ResetScores()
    {
        livesConsumed = 0;
        killedPlayers = 0;
        downedPlayers = 0;
    }
}
