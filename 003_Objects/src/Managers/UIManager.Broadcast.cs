using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers
{
    /// <summary>How a broadcast button shows its target.</summary>
    public enum EButtonType
    {
        Default,
        Outline
    }

    /// <summary>
    /// The look of a broadcast button: its type, its overlay and target icons, and whether it shows its target.
    /// </summary>
    public class BroadcastConfig
    {
        public EButtonType ButtonType = EButtonType.Default;
        public Sprite OverlayIcon;
        public Sprite TargetIcon;
        public bool ShowButtonTarget = true;
        public bool ShowCooldownCounter = true;
    }

    /// <summary>
    /// Makes the vent-side ability buttons.
    /// </summary>
    public class VentButtonFactory
    {
        /// <summary>A broadcast button (see UIManager.BroadcastButton).</summary>
        public UICooldownButton BroadcastButton(float cooldown, string label, Func<Handlers.GameHandlers.PlayerHandlers.PlayableEntity, bool> canUseOn, Action<BroadcastConfig> configure, Action onClick = null) =>
            UIManager.BroadcastButton(cooldown, label, canUseOn, configure, onClick);

        /// <summary>An ability button with a counter: cooling down for the seconds given after each use.</summary>
        public UICounterCooldownButton AbilityCounterButton(float cooldown, int count, string label, Action<BroadcastConfig> configure)
        {
            var button = UIButtonFactory.CreateCooldownButton<UICounterCooldownButton>(label, label, null);
            var badge = new GameObject(label + " Badge");
            badge.transform.SetParent(button.transform, false);
            var badgeText = new GameObject(label + " Count");
            badgeText.transform.SetParent(badge.transform, false);
            button.SetUpParts(badgeText.AddComponent<TMPro.TextMeshProUGUI>(), badge.AddComponent<UnityEngine.UI.Image>());
            button.SetTimer(cooldown);
            button.CounterValue = count;
            button.ApplyConfig(configure);
            return button;
        }
    }

    public partial class UIManager
    {
        public static VentButtonFactory VentButton { get; } = new VentButtonFactory();

        /// <summary>The transform the minigames' canvas lies under.</summary>
        public static Transform Minigame => Instance != null ? Instance.transform : null;

        /// <summary>
        /// A button that broadcasts to the targets in reach: it can be used on a target canUseOn
        /// accepts, calls onClick when clicked, and cools down for the seconds given after each use.
        /// </summary>
        public static UICooldownButton BroadcastButton(float cooldown, string label, Func<Handlers.GameHandlers.PlayerHandlers.PlayableEntity, bool> canUseOn, Action<BroadcastConfig> configure, Action onClick = null)
        {
            var button = UIButtonFactory.CreateCooldownButton(label, label, onClick);
            button.SetTimer(cooldown);
            button.CanUseOn = canUseOn;
            button.ApplyConfig(configure);
            button.TrackInteractionTarget();
            return button;
        }

        /// <summary>The text of a held broadcast: the button's label shows it is being held.</summary>
        public static void UpdateBroadcastHoldingText(UICooldownButton button)
        {
            if (button != null) button.SetText((button.ButtonName ?? button.name) + "...");
        }

        /// <summary>Whether the screen is narrower than the aspect given.</summary>
        public static bool AspectRatioCutoff(float aspect) => Screen.height > 0 && (float)Screen.width / Screen.height < aspect;
    }
}
