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
        /// <summary>A plain button (a report, an ability), in the HUD's bottom right layout.</summary>
        public static UIButton CreateButton(string name, string text, Action onClick)
        {
            var button = Create<UIButton>(name, text, onClick);
            button.transform.SetParent(UIHandler.Instance.BottomRightLayout, false);
            return button;
        }

        public static UICooldownButton CreateCooldownButton(string name, string text, Action onClick) =>
            CreateCooldownButton<UICooldownButton>(name, text, onClick);

        /// <summary>A cooldown button of type T, with the countdown text and its background, in the HUD's bottom centre layout.</summary>
        public static T CreateCooldownButton<T>(string name, string text, Action onClick) where T : UICooldownButton
        {
            var button = Create<T>(name, text, onClick);
            button.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
            // A canvas of its own, which takes the clicks on it.
            button.gameObject.AddComponent<Canvas>();
            button.gameObject.AddComponent<GraphicRaycaster>();

            var background = new GameObject(name + " Timer Background", typeof(RectTransform));
            background.transform.SetParent(button.transform, false);
            var timer = new GameObject(name + " Timer", typeof(RectTransform));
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

            var label = new GameObject(name + " Label", typeof(RectTransform));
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
