/*
 * Shows one day slot of the daily reward strip, switching a blocker, a day image and a check mark
 * from a three-state status.
 */
using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    public partial class DailyUnlockRewardHandler : MonoBehaviour
    {
        public TextMeshProUGUI dayText;
        public GameObject blocker;
        public GameObject dayImage;
        public GameObject checkMark;

        /// <summary>
        /// Only the available status hides the blocker; redeemed swaps the day image for the check
        /// mark.
        /// </summary>
        public void UpdateStatus(RewardIconStatus status)
        {
            blocker.SetActive(status != RewardIconStatus.available);
            dayImage.SetActive(status != RewardIconStatus.redeemed);
            checkMark.SetActive(status == RewardIconStatus.redeemed);
        }
        
        public enum RewardIconStatus{redeemed,available,unavailable}
    }
}
