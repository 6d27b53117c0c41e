using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Makes the HUD's buttons: a Unity Button with a label, and the game's button on it.
    /// </summary>
    public static class UIButtonFactory
    {
        public static UIButton CreateButton(string name, string text, Action onClick) => Create<UIButton>(name, text, onClick);

        public static UICooldownButton CreateCooldownButton(string name, string text, Action onClick) =>
            CreateCooldownButton<UICooldownButton>(name, text, onClick);

        /// <summary>A cooldown button of type T, with the countdown text and its background, in the HUD's bottom layout.</summary>
        public static T CreateCooldownButton<T>(string name, string text, Action onClick) where T : UICooldownButton
        {
            var button = Create<T>(name, text, onClick);
            button.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
            button.gameObject.AddComponent<Canvas>();

            var background = new GameObject(name + " Timer Background");
            background.transform.SetParent(button.transform, false);
            var timer = new GameObject(name + " Timer");
            timer.transform.SetParent(button.transform, false);

            button.SetUpParts(timer.AddComponent<TextMeshProUGUI>(), background.AddComponent<Image>());
            button.txt_electricity = button.Label;
            return button;
        }

        /// <summary>A button of type T named name, labelled text, calling onClick when clicked.</summary>
        public static T Create<T>(string name, string text, Action onClick) where T : UIButton
        {
            var root = new GameObject(name);
            root.AddComponent<RectTransform>();
            root.AddComponent<Image>();
            root.AddComponent<CanvasGroup>();
            root.AddComponent<Button>();

            var label = new GameObject(name + " Label");
            label.transform.SetParent(root.transform, false);
            label.AddComponent<TextMeshProUGUI>().text = text;

            var button = root.AddComponent<T>();
            button.onClick ??= new UnityEvent();
            button.ClickAction = onClick;
            button.onClick.AddListener(button.Click);
            return button;
        }
    }
}
