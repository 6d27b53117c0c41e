using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The local player finished one of its tasks.
    /// </summary>
    public class LocalPlayerTaskCompletedEvent
    {
        public string TaskId;
    }

    /// <summary>
    /// The HUD's action buttons, taken from a pool and given back to it.
    /// </summary>
    public class ActionButtonPool
    {
        public static ActionButtonPool Instance { get; } = new ActionButtonPool();

        private readonly Stack<UICooldownButton> free = new Stack<UICooldownButton>();

        /// <summary>A button of the pool (a new one when none is free), shown.</summary>
        public UICooldownButton GetButton(string name)
        {
            // A button destroyed since it was given back (with its scene) is no longer free.
            while (free.Count > 0 && free.Peek() == null) free.Pop();
            var button = free.Count > 0 ? free.Pop() : UIButtonFactory.CreateCooldownButton(name, name, null);
            button.name = name;
            button.gameObject.SetActive(true);
            return button;
        }

        /// <summary>Gives the button back: it is hidden, its click and countdown dropped.</summary>
        public void ReleaseButton(UIButton button)
        {
            if (button == null) return;
            button.ClickAction = null;
            button.ClickOverride = null;
            button.gameObject.SetActive(false);
            if (button is UICooldownButton cooldownButton)
            {
                cooldownButton.ResetCooldown();
                free.Push(cooldownButton);
            }
        }

        public int FreeCount => free.Count;
    }

    /// <summary>
    /// The HUD's role buttons.
    /// </summary>
    public class HudHandler
    {
        public static HudHandler Instance { get; } = new HudHandler();

        /// <summary>A capacity (ability) button calling onUse when clicked.</summary>
        public UICooldownButton CreateCapacityButton(Action onUse) => Create("Capacity", onUse);

        /// <summary>A murder button calling onMurder when clicked.</summary>
        public UICooldownButton CreateMurderButton(Action onMurder) => Create("Murder", onMurder);

        private static UICooldownButton Create(string name, Action onClick)
        {
            var button = ActionButtonPool.Instance.GetButton(name);
            button.ClickAction = onClick;
            button.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
            return button;
        }
    }

    /// <summary>
    /// Adds components only where they are missing.
    /// </summary>
    public static class GameObjectComponentExtensions
    {
        public static T AddComponentIfMissing<T>(this GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            return component != null ? component : gameObject.AddComponent<T>();
        }
    }
}
