using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// Fades canvas groups of the transition screens in and out, and keeps the open ones so they
    /// can all be closed at once.
    /// </summary>
    public static class UITransition
    {
        public enum LerpStyle
        {
            Linear,
            EaseIn,
            EaseOut,
            EaseInEaseOut
        }

        private static readonly HashSet<CanvasGroup> openGroups = new HashSet<CanvasGroup>();

        /// <summary>The groups faded in and not closed since.</summary>
        public static IReadOnlyCollection<CanvasGroup> OpenGroups => openGroups;

        /// <summary>
        /// Fades the group in (open) or out over the duration: onStart runs first, onComplete once
        /// the fade ends; the group then takes input only if it is open and interactable.
        /// </summary>
        public static Tween OpenClose(CanvasGroup group, Action onStart, Action onComplete, float duration,
            bool open, bool interactable, bool unscaledTime, LerpStyle style)
        {
            if (group == null)
                return null;
            DOTween.Kill(group);
            if (open) openGroups.Add(group);
            else openGroups.Remove(group);

            group.interactable = false;
            group.blocksRaycasts = false;
            onStart?.Invoke();
            return group.DOFade(open ? 1f : 0f, duration)
                .SetEase(ToEase(style))
                .SetUpdate(unscaledTime)
                .OnComplete(() =>
                {
                    group.interactable = open && interactable;
                    group.blocksRaycasts = open && interactable;
                    onComplete?.Invoke();
                });
        }

        /// <summary>Fades out every open group.</summary>
        public static void CloseAll(float duration = 0.3f)
        {
            foreach (var group in new List<CanvasGroup>(openGroups))
                OpenClose(group, null, null, duration, false, false, false, LerpStyle.EaseInEaseOut);
        }

        private static Ease ToEase(LerpStyle style) => style switch
        {
            LerpStyle.EaseIn => Ease.InQuad,
            LerpStyle.EaseOut => Ease.OutQuad,
            LerpStyle.EaseInEaseOut => Ease.InOutSine,
            _ => Ease.Linear
        };
    }
}
