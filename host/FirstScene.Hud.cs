using Handlers.MenuSceneHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class FirstScene
    {
        /// <summary>A tutorial's button on screen 0, at its place: a click starts its tutorial (its type set as its scene holds it).</summary>
        static TutorialButtonHandler TutorialButton(GameObject canvas, string name)
        {
            Button button = MatchScene.Button(canvas, name, StartSettings.TutorialButtons[name]);
            TutorialButtonHandler tutorial = MatchScene.Parts(button.gameObject.AddComponent<TutorialButtonHandler>());
            StartSettings.Apply(tutorial);
            button.onClick.AddListener(tutorial.OnButtonPressed);
            return tutorial;
        }

        /// <summary>The menu's nickname field, at its place on screen 0: a click focuses it, the keys typed name the player.</summary>
        static TMP_InputField NicknameField(GameObject parent) => InputField(parent, "Nickname", StartSettings.NicknameField);

        /// <summary>An input field at its place, its image taking the click that focuses it, showing its text.</summary>
        internal static TMP_InputField InputField(GameObject parent, string name, Rect place)
        {
            RectTransform rect = UI<RectTransform>(parent, name);
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
            rect.gameObject.AddComponent<Image>();
            TMP_InputField field = rect.gameObject.AddComponent<TMP_InputField>();
            field.textComponent = UI<TextMeshProUGUI>(rect.gameObject, "Text");
            return field;
        }
    }
}
