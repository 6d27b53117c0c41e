using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneBuilder;

namespace Host
{
    public static partial class MatchScene
    {
        /// <summary>Where the HUD's use button lies (its anchor).</summary>
        public static readonly Rect UseButton = new Rect(1700, 150, 160, 160);

        /// <summary>
        /// The HUD's player buttons: the controller with its button prefabs (a button, a cooldown button, a HUD text)
        /// and the anchors the buttons go to, the use button's at its place.
        /// </summary>
        static void PlayerButtons(GameObject hud)
        {
            PlayerButtonController buttons = Child<PlayerButtonController>(hud, "Player Buttons");
            var prefabs = new GameObject("Button Prefabs");
            prefabs.SetActive(false);
            prefabs.transform.SetParent(buttons.transform, false);
            Set(buttons, "buttonPrefab", ButtonPrefab<UIButton>(prefabs, "Button").gameObject);
            Set(buttons, "cooldownButtonPrefab", ButtonPrefab<UICooldownButton>(prefabs, "Cooldown Button").gameObject);
            var text = new GameObject("HUD Text", typeof(RectTransform));
            text.transform.SetParent(prefabs.transform, false);
            text.AddComponent<TMPro.TextMeshProUGUI>();
            Set(buttons, "HUDTextPrefab", text);
            var anchor = new GameObject("Use Anchor", typeof(RectTransform));
            anchor.transform.SetParent(hud.transform, false);
            anchor.transform.position = new Vector3(UseButton.x, UseButton.y, 0f);
            Set(buttons, "_useAnchor", anchor.transform);
            buttons.useSprite = Picture();
            Parts(buttons);
        }

        /// <summary>A HUD button prefab of the kind: its image, its Unity button and its key overlay, of the use button's size.</summary>
        static T ButtonPrefab<T>(GameObject prefabs, string name) where T : UIButton
        {
            Button button = Button(prefabs, name, new Rect(0, 0, UseButton.width, UseButton.height));
            T uiButton = button.gameObject.AddComponent<T>();
            uiButton.onClick = new UnityEvent();
            var keyOverlay = new GameObject("Key Overlay", typeof(RectTransform), typeof(Image));
            keyOverlay.transform.SetParent(button.transform, false);
            uiButton.keyOverlay = keyOverlay;
            return Parts(uiButton);
        }
    }
}
