using System;
using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// What animates a flying entity: whether it is hidden (in a hiding spot).
    /// </summary>
    public class EntityAnimationController
    {
        public bool Hidden { get; private set; }

        /// <summary>Hides (or shows) the entity on every client.</summary>
        public void RpcHide(bool hidden) => Hidden = hidden;
    }

    /// <summary>
    /// A bird of a flight: it follows the flight's leader.
    /// </summary>
    public class FlightBasedEntity : MonoBehaviour
    {
        public EntityAnimationController AnimationController { get; } = new EntityAnimationController();
    }

    /// <summary>
    /// The birds that follow a leader.
    /// </summary>
    public class FollowerController
    {
        public readonly List<FlightBasedEntity> FollowersList = new List<FlightBasedEntity>();
    }

    /// <summary>
    /// A player's entity as its role sees it: the flight it leads, and the role buttons made for it.
    /// </summary>
    public class PlayerEntity
    {
        private readonly PlayableEntity owner;

        public PlayerEntity(PlayableEntity owner) => this.owner = owner;

        /// <summary>The bird leading the player's flight; null when it flies alone.</summary>
        public FlightBasedEntity Leader;

        /// <summary>The flights following the player (the first is its own).</summary>
        public readonly List<FollowerController> FollowerControllers = new List<FollowerController> { new FollowerController() };

        /// <summary>A counter button of the player's role at the slot, counting up to max.</summary>
        public UICounterButton CreateKillButtonCounter(int slot, int max)
        {
            var button = UIButtonFactory.Create<UICounterButton>((owner != null ? owner.name : "Panel") + " Kill Counter", "0/" + max, null);
            Place(button, slot);
            var badge = new GameObject(button.name + " Badge");
            badge.transform.SetParent(button.transform, false);
            var count = new GameObject(button.name + " Count");
            count.transform.SetParent(badge.transform, false);
            button.SetUpParts(count.AddComponent<TMPro.TextMeshProUGUI>(), badge.AddComponent<UnityEngine.UI.Image>());
            button.SetInteractableOverride(true);
            return button;
        }

        /// <summary>
        /// A kill button of the player's role at the slot, cooling down for the seconds after each
        /// kill, usable only on targets the predicate accepts; clicking calls onClick.
        /// </summary>
        public UICooldownButton CreateKillButtonCooldown(int slot, float cooldown, Func<UIButton, bool> targetPredicate, Action onClick = null)
        {
            var button = UIButtonFactory.CreateCooldownButton(owner.name + " Kill", "Kill", onClick);
            Place(button, slot);
            button.SetTimer(cooldown);
            button.TargetPredicate = targetPredicate;
            return button;
        }

        /// <summary>
        /// A use button of the player's role at the slot, labelled text: clicking calls onClick, and
        /// the ability lasts duration seconds (then onReady is called) and cools down for cooldown seconds.
        /// </summary>
        public UICooldownButton CreateUseButton(int slot, Action onClick, string text, Action onReady, float cooldown, float duration)
        {
            var button = UIButtonFactory.CreateCooldownButton(owner.name + " Use", text, onClick);
            Place(button, slot);
            button.SetTimer(cooldown);
            button.AbilityDuration = duration;
            button.Enable();
            button.onClick.AddListener(button.StartAbility);
            if (onReady != null) button.OnAbilityEnd += onReady;
            return button;
        }

        private static void Place(UIButton button, int slot)
        {
            button.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
            button.transform.SetSiblingIndex(Mathf.Clamp(slot, 0, button.transform.parent.childCount - 1));
        }
    }
}
