/*
 * Drives one achievement tile in a list. Initialize stores the achievement, its completion state
 * and the user's record, and puts the tile's toggle in the shared group; for tiles not yet
 * completed it also draws the progress bar and the reward slots. A click selects the tile and, for
 * a completed but unredeemed achievement, starts C_Redeem, which calls AchievementsManager.Redeem
 * and redraws the rewards when it succeeds. Reward slots read the redeemed flag from
 * AchievementsManager rather than from completedAchievementInfo, so their look follows the
 * manager's record.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.PrefabAttachedHandlers
{
    public class AchievementPrefabHandler : MonoBehaviour, IPointerClickHandler
    {
        [Header("Achievement Info")]
        public Achievement achievementInfo;
        /// <summary>
        /// The user's record for this achievement: its value feeds the progress bar, and its
        /// redeemed flag decides whether a click redeems.
        /// </summary>
        public UserAchievement completedAchievementInfo;
        /// <summary>
        /// Set by Initialize or CompleteAchievement; OnPointerClick starts redeeming only when this
        /// is true.
        /// </summary>
        public bool isCompleted;

        [Header("UI")]
        public Image achievementImage;
        public Toggle achievementToggle;
        public Transform progress;

        /// <summary>
        /// Shown while a redeem request is pending; OnPointerClick also checks it, so a second
        /// click during a request does not start another.
        /// </summary>
        public GameObject loadingAnim;

        [Header("Rewards")]
        [SerializeField] private GameObject completedCheckmark;
        /// <summary>
        /// rewardObjs, rewardIcons and rewardCompletedIcons share one slot index, one slot for each
        /// entry in the achievement's rewards.
        /// </summary>
        [SerializeField] private GameObject[] rewardObjs;
        [SerializeField] private Image[] rewardIcons;
        [SerializeField] private GameObject[] rewardCompletedIcons;

        [Header("Controller")]
        public Image highlight;

        public string displayName => achievementInfo.GetDisplayName();

        public string displayDescription => achievementInfo.GetDescription();


        /// <summary>
        /// Completed tiles skip progress and rewards here, so their reward slots keep the prefab's
        /// state and are not hidden for lacking rewards.
        /// </summary>
        public void Initialize(Achievement _achievement, bool _isCompleted, UserAchievement _completedAchievementInfo, ToggleGroup toggleGroup)
        {
            achievementInfo = _achievement;
            completedAchievementInfo = _completedAchievementInfo;
            isCompleted = _isCompleted;

            achievementToggle.group = toggleGroup;

            //Update progress before rewards, if there are no rewards to display do not display the achievement.
            if (!isCompleted)
            {
                UpdateAchievementProgress();
                UpdateAchievementRewards();
            }
        }

        /// <summary>
        /// Only updates state and redraws nothing, so a caller that wants a full bar must call
        /// UpdateAchievementProgress afterwards.
        /// </summary>
        public void CompleteAchievement(UserAchievement completedAchievement)
        {
            completedAchievementInfo = completedAchievement;
            isCompleted = true;
        }


        public void UpdateAchievementProgress()
        {
            // A completed achievement starts at a full bar; if the achievement has progress, the
            // line below replaces that with the ratio.
            if (isCompleted)
                progress.localScale = new Vector3(1, 1, 1);

            if (!achievementInfo.HasProgress())
                return;

            // The bar's x scale is value over target, with a target of zero or less treated as 1:
            // value 3 of target 10 gives 0.3, and value 3 with target 0 gives 3.
            progress.localScale = new Vector3((float)completedAchievementInfo.value / ((float)achievementInfo.targetValue > 0 ? (float)achievementInfo.targetValue : 1), 1, 1);
        }

        private void UpdateAchievementRewards()
        {
            // The container that collects reward icons comes from an AchievementsData component on
            // this same GameObject, if it has one.
            var rewardContainer = TryGetComponent(out TOCContentTab.AchievementsData data) ? data.Reward : null;
            

            var userAchievement = Managers.AchievementsManager.Instance.GetAchievement(achievementInfo.name);
            // With no record in AchievementsManager, the rewards count as not redeemed.
            bool hasRedeemed = userAchievement == null ? false : userAchievement.redeemed;
           
            // Rune rewards use one shared icon owned by the rune controller instead of a slot on
            // this tile; the two constants pick its closed or redeemed look.
            var runeIcon = UIScreenManager.Instance.RuneController.RuneIcon;
            const int redeemedIcon = 3;
            const int closedIcon = 1;

            //No rewards, don't display the achievement.
            if (achievementInfo.rewards == null || achievementInfo.rewards.Count == 0)
            {
                gameObject.SetActive(false);
                return;
            }
            // The counter goes up for every reward, rune rewards included, so slot i matches
            // reward i and a rune reward leaves its own slot hidden.
            int nonRuneRewards = 0;
            foreach (var reward in achievementInfo.rewards)
            {
                // Each slot starts hidden and is shown only for a currency handled below; unknown
                // currencies stay hidden.
                rewardObjs[nonRuneRewards].SetActive(false);
                if (reward.currency == "rune")
                {
                    runeIcon.SetIcon(!hasRedeemed ? closedIcon : redeemedIcon);
                    runeIcon.SetActive(true);
                    runeIcon.SetText(reward.amount.ToString());
                }
                else if (reward.currency == "skin_token" || reward.currency == "battle_pass_token")
                {
                    // Skin and battle-pass tokens share the banner sprite. In each shown slot the
                    // completed mark follows hasRedeemed and is passed to the container together
                    // with its reward.
                    rewardObjs[nonRuneRewards].SetActive(true);

                    rewardIcons[nonRuneRewards].sprite = UIScreenManager.Instance.NamePlateController
                        .BannerSprite;

                    rewardCompletedIcons[nonRuneRewards].SetActive(hasRedeemed);
                    rewardContainer.AddReward(rewardCompletedIcons[nonRuneRewards], reward);
                }
                else if (reward.currency == "experience")
                {
                    rewardObjs[nonRuneRewards].SetActive(true);

                    rewardIcons[nonRuneRewards].sprite = UIScreenManager.Instance.NamePlateController.EXPSprite;
                    rewardCompletedIcons[nonRuneRewards].SetActive(hasRedeemed);

                    rewardContainer.AddReward(rewardCompletedIcons[nonRuneRewards], reward);
                }
                else if (reward.currency == "completed_achievement")
                {
                    rewardObjs[nonRuneRewards].SetActive(true);

                    rewardIcons[nonRuneRewards].sprite = UIScreenManager.Instance.NamePlateController
                        .AchievementsSprite;
                    rewardCompletedIcons[nonRuneRewards].SetActive(hasRedeemed);

                    rewardContainer.AddReward(rewardCompletedIcons[nonRuneRewards], reward);
                }
                else if (reward.currency == "purchase_battle_pass")
                {
                    rewardObjs[nonRuneRewards].SetActive(true);

                    rewardIcons[nonRuneRewards].sprite = UIScreenManager.Instance.NamePlateController
                        .PassportSprite;

                    rewardCompletedIcons[nonRuneRewards].SetActive(hasRedeemed);
                    rewardContainer.AddReward(rewardCompletedIcons[nonRuneRewards], reward);
                }
                else
                {
                    rewardObjs[nonRuneRewards].SetActive(false);
                }

                nonRuneRewards++;
            }

            // The tile-wide checkmark also follows the manager's redeemed flag.
            completedCheckmark.SetActive(hasRedeemed);
        }
        
        /// <summary>
        /// A click selects the tile; on a met achievement whose rewards are not redeemed it redeems them (the loading mark
        /// shows meanwhile), and the tile shows them redeemed.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            achievementToggle.isOn = true;
            if (!isCompleted || completedAchievementInfo == null || completedAchievementInfo.redeemed || loadingAnim.activeSelf)
                return;
            StartCoroutine(C_Redeem());
        }

        /// <summary>
        /// Redeem returns a Task. WaitUntil polls it once per frame, so Result is read only after
        /// the task has finished and does not block the main thread. On false the tile is left as
        /// it was.
        /// </summary>
        private System.Collections.IEnumerator C_Redeem()
        {
            loadingAnim.SetActive(true);
            System.Threading.Tasks.Task<bool> redeem = Managers.AchievementsManager.Instance.Redeem(achievementInfo);
            yield return new WaitUntil(() => redeem.IsCompleted);
            loadingAnim.SetActive(false);
            if (redeem.Result)
                UpdateAchievementRewards();
        }
    }
}
