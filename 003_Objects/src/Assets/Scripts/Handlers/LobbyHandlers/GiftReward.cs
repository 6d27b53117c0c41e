/*
 * Drives a gift-reward popup made of a chest animator, a reward image and a label. Callers show
 * the chest, open it, fill the image and label from a GiftInfo and reveal them. Once the countdown
 * in Update is running, it later hides the chest, snaps it back to idle and hides the reward, so
 * all three parts end inactive together.
 */
using Assets.Scripts.Managers;
using TMPro;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Handlers.LobbyHandlers
{
    public partial class GiftReward : MonoBehaviour
    {
        [SerializeField] private Animator chestAnimator;
        [SerializeField] private Image rewardSprite;
        [SerializeField] private TMP_Text text;

        /// <summary>
        /// Seconds left before the popup hides itself; it is counted down only while startTimer is
        /// true.
        /// </summary>
        private float timer;
        private float duration;
        private bool startTimer;
        private Vector3 orgScale;

        private void Update()
        {
            if (!startTimer) return;
            
            // Unscaled time keeps the countdown running even when Time.timeScale is zero, such as
            // during a pause.
            timer -= Time.fixedUnscaledDeltaTime;
            if (timer <= 0)
            {
                SetGiftActive(false);
                // Snaps the chest straight to Idle so it starts closed when it is shown again.
                SetChestOpen(false, true);
                SetSpriteActive(false);
                startTimer = false;
            }
        }
        
        public void SetGiftActive(bool active)
        {
            chestAnimator.gameObject.SetActive(active);
        }

        public void SetChestOpen(bool open, bool skipAnim = false)
        {
            // Skipping plays the Opened or Idle state directly; otherwise the IsOpen parameter
            // lets the controller's transitions animate the change.
            if (skipAnim)
            {
                chestAnimator.Play(open ? "Opened" : "Idle");
                return;
            }
            
            chestAnimator.SetBool("IsOpen", open);
        }

        /// <summary>
        /// Each type maps to a Resources path, and most build it from AssignedID: an Emote with
        /// AssignedID 3 loads Sprites/UI/Loot/Rewards/Emote_3.
        /// </summary>
        public void SetSprite(GiftInfo info)
        {
            switch (info.RewardSpriteType)
            {
                case GiftSpriteType.Seal:
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/Seal");
                    break;
                case GiftSpriteType.Emote:
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/Emote_{info.AssignedID}");
                    break;
                case GiftSpriteType.ChatFrame:
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/ChatFrame_{info.AssignedID}");
                    break;
                case GiftSpriteType.Avatar:
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/Avatar_{info.AssignedID}");
                    break;
                case GiftSpriteType.Banner:
                    // Banners load from a different folder than the other reward types.
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/UnlockChests/Sprites/Banner_{info.AssignedID}");
                    break;
                default:
                    // Types without their own case use RewardSpriteName as the file name instead
                    // of AssignedID.
                    rewardSprite.sprite = Resources.Load<Sprite>($"Sprites/UI/Loot/Rewards/{info.RewardSpriteName}");
                    break;
            }
        }

        public void SetText(GiftInfo info)
        {
            // A translation keyed by the gift's Name overrides all of the per-type text below.
            var customGiftDisplayDetails = LocalizationManager.GetTranslation($"User/GiftDetails_{info.Name}");
            
            if (!string.IsNullOrEmpty(customGiftDisplayDetails))

                text.text = customGiftDisplayDetails;

            else
            {
                switch (info.RewardSpriteType)
                {
                    case GiftSpriteType.Avatar:
                        text.text = $"{info.RewardSpriteName}.\nAvatar Unlocked!";
                        break;
                    case GiftSpriteType.Emote:
                        text.text = "Emote Unlocked!";
                        break;
                    case GiftSpriteType.Seal:
                        text.text = "Seal Unlocked!";
                        break;
                    case GiftSpriteType.Banner:
                        // If the banner key has no translation, the label keeps whatever text it
                        // already had.
                        var playerBanner =
                            LocalizationManager.GetTranslation($"User/PlayerBanner{info.RewardSpriteName}");
                        if (!string.IsNullOrEmpty(playerBanner))
                            text.text = playerBanner;
                        break;
                    case GiftSpriteType.ChatFrame:
                        text.text = "Frame Unlocked!";
                        break;

                }
                // Used when the label is still empty and a sprite name exists: the cosmetic's
                // translated name followed by a seal line.
                if (string.IsNullOrEmpty(text.text) && !string.IsNullOrEmpty(info.RewardSpriteName))
                    text.text = LocalizationManager.GetTranslation($"User/Cosmetic/{info.RewardSpriteName}")+"\nNew seal Unlocked!";
            }
        }

        public void SetSpriteActive(bool active)
        {
            rewardSprite.gameObject.SetActive(active);
            text.gameObject.SetActive(active);
        }
    }
}
