using DG.Tweening;
using UnityEngine;

namespace UI.Notifications
{
    /// <summary>The notification as the HUD's queue shows it: when it came up, its fade in, its alpha, its layout and its per-tick update.</summary>
    public partial class NotificationBase
    {
        /// <summary>When the notification came up (game time).</summary>
        public float SpawnTime => spawnedTime;

        public void SetSpawnTime(float time) => spawnedTime = time;

        public void SetColorAlpha(float alpha)
        {
            if (canvasGroup != null) canvasGroup.alpha = alpha;
        }

        public void FadeIn()
        {
            if (canvasGroup != null) canvasGroup.DOFade(1, SPAWN_ANIMATION_DURATION);
        }

        /// <summary>The notification takes the HUD's layout: full size, upright, at its parent's origin.</summary>
        public void SetParentAndFormatting()
        {
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;
            if (transform is RectTransform rect) rect.anchoredPosition = Vector2.zero;
        }

        /// <summary>The notification's tick: its shown time grows.</summary>
        public virtual void UpdateContent() => animationTime += Time.fixedDeltaTime;
    }
}
