using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.UI;

namespace Managers
{
    /// <summary>
    /// The match's Bloodhaven parts: the campfire's artifact gauge, the ability buttons and their
    /// settings, and the runner their coroutines go on.
    /// </summary>
    public partial class GameplayManager
    {
        /// <summary>A whole-number setting of the game, read by its name.</summary>
        public class IntSetting
        {
            private readonly string name;

            public IntSetting(string name) => this.name = name;

            public int Value => (int)GameHandler.Options.GetSetting(name);
        }

        /// <summary>The abilities' settings.</summary>
        public class AbilitySettings
        {
            /// <summary>Seconds an ability is cast before it takes effect (0: at once).</summary>
            public IntSetting AbilityCastTimeSetting = new IntSetting("AbilityCastTime");
        }

        /// <summary>The HUD's ability buttons by ability name; a button is made the first time its ability is asked for.</summary>
        public class AbilityButtons
        {
            private readonly Dictionary<string, UIButton> buttons = new Dictionary<string, UIButton>();

            public UIButton this[string ability]
            {
                get
                {
                    if (buttons.TryGetValue(ability, out var button) && button != null) return button;
                    button = UIButtonFactory.CreateButton(ability, "0", null);
                    button.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
                    return buttons[ability] = button;
                }
            }
        }

        public class PlayerHandlers
        {
            public readonly AbilityButtons uiAbilityButtons = new AbilityButtons();
            public readonly AbilitySettings settings = new AbilitySettings();
        }

        public class GameplayHandlers
        {
            public readonly PlayerHandlers playerHandlers = new PlayerHandlers();

            /// <summary>The object the handlers' coroutines run on, made the first time it is asked for.</summary>
            public MonoBehaviour GameHandlers => runner != null ? runner : runner = new GameObject("Gameplay Handlers").AddComponent<CoroutineRunner>();

            private MonoBehaviour runner;
        }

        /// <summary>Runs coroutines that outlive the objects starting them.</summary>
        public class CoroutineRunner : MonoBehaviour
        {
        }

        /// <summary>The campfire: its gauge of the artifacts absorbed.</summary>
        public class Campfire
        {
            private UIGaugeButton gauge;

            public UIGaugeButton artifactGaugeButton
            {
                get
                {
                    if (gauge != null) return gauge;
                    gauge = UIButtonFactory.Create<UIGaugeButton>("Artifact Gauge", "0", null);
                    gauge.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
                    return gauge;
                }
            }
        }

        private Campfire campfireHandle;
        private GameplayHandlers handlers;

        public Campfire campfire => campfireHandle ??= new Campfire();

        public GameplayHandlers gameHandlers => handlers ??= new GameplayHandlers();

        /// <summary>Whether the local player's ability on that button is cooling down.</summary>
        public bool IsLocalAbilityOnCooldown(Button button)
        {
            var cooldownButton = button != null ? button.GetComponent<UICooldownButton>() : null;
            return cooldownButton != null && cooldownButton.IsOnCooldown;
        }
    }
}
