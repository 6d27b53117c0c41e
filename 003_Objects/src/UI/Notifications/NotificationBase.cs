/*
 * Base card for on-screen notifications, holding its type, icon parent, canvas group and timing
 * values. Init sets the type. StartHide marks the card as despawning, FadeOut fades its alpha with
 * DOTween, and RemoveNotification then drops it from the NotificationHandler's lists and
 * deactivates it. Subclasses use SetCosmeticSprite to turn a cosmetic id into an icon.
 */
using DG.Tweening;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Notifications
{
    public partial class NotificationBase : MonoBehaviour
    {
        public const float SPAWN_ANIMATION_DURATION = 0.8f;
        public const float DESPAWN_ANIMATION_DURATION = 0.4f;

        private NotificationType type;
        [SerializeField] private RectTransform iconParent;
        [SerializeField] private CanvasGroup canvasGroup;
        private float spawnedTime;
        private float animationTime;
        private bool isBeingDespawned;

        public NotificationType Type => type;

        public RectTransform IconParent => iconParent;

        public CanvasGroup CanvasGroup => canvasGroup;

        public float SpawnedTime
        {
            get => spawnedTime;
            set => spawnedTime = value;
        }

        public float AnimationTime
        {
            get => animationTime;
            set => animationTime = value;
        }

        public bool IsBeingDespawned => isBeingDespawned;

        public void Init(NotificationType _type)
        {
            type = _type;
        }

        public virtual void Show()
        {
        }
        
        public virtual void StartHide()
        {
            // Only sets the flag; fading and removal are separate calls.
            isBeingDespawned = true;
        }

        /// <summary>
        /// Fades the card out over the despawn time; it stays listed until it is removed.
        /// </summary>
        public void FadeOut() => canvasGroup.DOFade(0, DESPAWN_ANIMATION_DURATION);

        public void RemoveNotification()
        {
            // Does nothing unless StartHide ran first; clearing the flag afterwards makes a
            // repeated call a no-op.
            if (!isBeingDespawned) return;
            NotificationHandler.Instance.notifications.Remove(this);
            NotificationHandler.Instance.Buffer.Remove(this);
            isBeingDespawned = false;
            gameObject.SetActive(false);
        }

        protected void SetCosmeticSprite(string cosmeticId, Image image)
        {
            // A null image or a blank id returns early and leaves the current sprite untouched,
            // unlike an unmatched id, which clears it.
            if (image == null || string.IsNullOrWhiteSpace(cosmeticId))
                return;

            Icon icon = null;

            // Tables are tried in a fixed order and the first hit wins, so an id present in both
            // Shirts and Hats resolves to the shirt icon.
            if (ShopHandler.Instance.Shirts.TraitDatas.TryGetValue(cosmeticId, out var shirt))
                icon = shirt.Icon;

            else if (ShopHandler.Instance.Shoes.TraitDatas.TryGetValue(cosmeticId, out var shoe))
                icon = shoe.Icon;

            else if (ShopHandler.Instance.Bags.TraitDatas.TryGetValue(cosmeticId, out var bag))
                icon = bag.Icon;

            else if (ShopHandler.Instance.Hats.TraitDatas.TryGetValue(cosmeticId, out var hat))
                icon = hat.Icon;

            else if (ShopHandler.Instance.Eyes.TraitDatas.TryGetValue(cosmeticId, out var eye))
                icon = eye.Icon;

            else if (ShopHandler.Instance.Clothes.TraitDatas.TryGetValue(cosmeticId, out var clothe))
                icon = clothe.Icon;

            else if (ShopHandler.Instance.Wings.TraitDatas.TryGetValue(cosmeticId, out var wing))
                icon = wing.Icon;

            else if (ShopHandler.Instance.Body.TraitDatas.TryGetValue(cosmeticId, out var body))
                icon = body.Icon;

            // An icon without a sprite is treated the same as no match.
            if (icon != null && icon.Sprite != null)
            {
                image.sprite = icon.Sprite;
                image.preserveAspect = true;
            }
            else
            {
                image.sprite = null;
            }
        }

        /// <summary>
        /// Byte-backed: None is 0 and the rest number upward in declared order, so inserting or
        /// reordering entries changes their values.
        /// </summary>
        public enum NotificationType : byte
        {
            None = 0,
            MaterialObtained,
            CelebrityDeath,
            MediumScan,
            Tribute,
            Intercom,
            DEFAULT_CIRCLE,
            BACKGROUND_CIRCLE,
            CELEBRITY_DEATH,
            SUPREME
        }
    }
}
