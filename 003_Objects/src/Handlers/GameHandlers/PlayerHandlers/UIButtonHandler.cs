using System;
using Objects.PlayerRoles;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The HUD's layouts the role buttons are put in.
    /// </summary>
    public partial class UIHandler : MonoBehaviour
    {
        private static UIHandler instance;

        /// <summary>The HUD (made the first time it is asked for).</summary>
        public static UIHandler Instance => instance != null ? instance : instance = new GameObject(nameof(UIHandler)).AddComponent<UIHandler>();

        public Transform BottomCenterLayout;
        public Transform BottomRightLayout;

        private void Awake()
        {
            instance = this;
            BottomCenterLayout ??= MakeLayout(nameof(BottomCenterLayout));
            BottomRightLayout ??= MakeLayout(nameof(BottomRightLayout));
        }

        private Transform MakeLayout(string name)
        {
            var layout = new GameObject(name, typeof(RectTransform)).transform;
            layout.SetParent(transform, false);
            return layout;
        }

        /// <summary>The sprite of the kind (a custom sprite by its name), from the sprites folder; null when there is none.</summary>
        public static Sprite GetSprite(ESprite sprite, string customName = null) =>
            Resources.Load<Sprite>("Sprites/" + (sprite == ESprite.Custom ? customName : sprite.ToString()));
    }

    /// <summary>
    /// Makes the plain buttons of the HUD.
    /// </summary>
    public static class UIButtonHandler
    {
        /// <summary>A button in the layout showing the sprite, calling onClick when clicked.</summary>
        public static UIButton CreateUIButton(Transform layout, ESprite sprite, string spriteName, Action onClick)
        {
            var button = UIButtonFactory.Create<UIButton>(spriteName ?? sprite.ToString(), string.Empty, onClick);
            if (layout != null) button.transform.SetParent(layout, false);
            button.SetImage(sprite, spriteName);
            return button;
        }
    }

    /// <summary>
    /// Makes the role's cooldown buttons of the HUD.
    /// </summary>
    public static class UICooldownButtonHandler
    {
        /// <summary>
        /// A cooldown button of the role, in the HUD's bottom layout at the slot, with the sprite
        /// and text, cooling down for the seconds after each use.
        /// </summary>
        public static UICooldownButton CreateUICooldownButton(GGDRole role, float cooldown, ESprite sprite, Action onClick, int slot = 0, int fontSize = 0, string text = null)
        {
            var button = UIButtonFactory.CreateCooldownButton((role != null ? role.GetType().Name + " " : string.Empty) + sprite, text ?? string.Empty, onClick);
            button.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
            button.transform.SetSiblingIndex(Mathf.Clamp(slot, 0, button.transform.parent.childCount - 1));
            if (fontSize > 0 && button.Label != null) button.Label.fontSize = fontSize;
            button.SetImage(sprite);
            button.SetTimer(cooldown);
            return button;
        }
    }
}
