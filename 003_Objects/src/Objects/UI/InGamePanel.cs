using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Objects.UI
{
    /// <summary>
    /// An image with the mask that crops it (a cooldown's fill).
    /// </summary>
    public class MaskedImage : Image
    {
        public RectMask2D rectMask;
    }

    /// <summary>
    /// The in-game panel: its cooldown and counter buttons (made once, then shown and hidden),
    /// and the announcements it shows.
    /// </summary>
    public class InGamePanel : MonoBehaviour
    {
        private static InGamePanel instance;

        public static InGamePanel Instance => instance != null ? instance : instance = new GameObject(nameof(InGamePanel)).AddComponent<InGamePanel>();

        private UICooldownButton cooldownButton;
        private UICounterButton counterButton;

        public readonly List<string> Announcements = new List<string>();

        private void Awake() => instance = this;

        /// <summary>Shows the panel's cooldown button (made the first time).</summary>
        public UICooldownButton EnableCooldownButton()
        {
            if (cooldownButton == null)
            {
                cooldownButton = UIButtonFactory.CreateCooldownButton("Panel Cooldown", string.Empty, null);
                cooldownButton.transform.SetParent(transform, false);
            }

            cooldownButton.gameObject.SetActive(true);
            return cooldownButton;
        }

        /// <summary>Hides the panel's cooldown button; reset also ends its countdown.</summary>
        public void DisableCooldownButton(bool reset)
        {
            if (cooldownButton == null) return;
            if (reset) cooldownButton.ResetCooldown();
            cooldownButton.gameObject.SetActive(false);
        }

        /// <summary>Shows the panel's counter button (made the first time).</summary>
        public UICounterButton EnableCounterButton()
        {
            if (counterButton == null)
            {
                counterButton = new PlayerEntity(null).CreateKillButtonCounter(0, 0);
                counterButton.transform.SetParent(transform, false);
            }

            counterButton.gameObject.SetActive(true);
            return counterButton;
        }

        public void DisplayAnnouncement(string text) => Announcements.Add(text);
    }

    /// <summary>
    /// The messages shown over the game.
    /// </summary>
    public class Overlays
    {
        public static Overlays Instance { get; } = new Overlays();

        public readonly List<(string text, bool fades)> Shown = new List<(string, bool)>();

        /// <summary>Shows the message (fading out by itself unless fades is false).</summary>
        public void Display(string text, bool fades = true) => Shown.Add((text, fades));
    }

    /// <summary>
    /// The shared sprites and prefabs of the roles (from the resources folder; null when missing).
    /// </summary>
    public class ObjectsManager
    {
        public static ObjectsManager Instance { get; } = new ObjectsManager();

        public Sprite Sprite_KillButton => Load<Sprite>("Sprites/KillButton");
        public Sprite Sprite_InvisibilityButton => Load<Sprite>("Sprites/InvisibilityButton");
        public Sprite Star_Light => Load<Sprite>("Sprites/StarLight");

        /// <summary>The cross hair put over a hitman's target (its prefab in the resources folder).</summary>
        public TextMeshPro Hitman_CrossHair => Load<GameObject>("Prefabs/HitmanCrossHair")?.GetComponent<TextMeshPro>();

        private static T Load<T>(string path) where T : Object => Resources.Load<T>(path);
    }
}
