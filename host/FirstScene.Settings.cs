using System.Linq;
using System.Reflection;
using Handlers.CommonHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The client settings laid out as the panel's scene has them: the panel covers the screen (it takes the clicks that
    /// fall on it), its tab buttons stand in a column and show their tab, and each tab's controls lie on its content
    /// in a grid, each joined to the panel's handler of its change (StartSettings.Settings).
    /// </summary>
    public static partial class FirstScene
    {
        static void LayOutSettings(ClientSettings settings, ClientSettings.ClientSettingsTab[] tabs)
        {
            StartSettings.Apply(settings);
            Place(settings.gameObject, new Rect(960, 540, 1920, 1080));
            for (int i = 0; i < tabs.Length; i++)
            {
                ClientSettings.ClientSettingsTab tab = tabs[i];
                Button button = tab.tabHandler.button;
                Place(button.gameObject, Cell(StartSettings.SettingsFirstTab, 0, i, StartSettings.SettingsControlSize));
                int id = tab.tabHandler.Id;
                button.onClick.AddListener(() => settings.SetActivePanel(id));
                if (!StartSettings.SettingsControls.TryGetValue(tab.tab, out var controls)) continue;
                for (int c = 0; c < controls.Length; c++)
                {
                    var (name, handler) = controls[c];
                    object control = typeof(ClientSettings).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(settings);
                    GameObject go = control is Component component ? component.gameObject : (GameObject)control;
                    go.transform.SetParent(tab.tabContent.transform, false);
                    Place(go, Cell(StartSettings.SettingsFirstControl, c / StartSettings.SettingsRows, c % StartSettings.SettingsRows, StartSettings.SettingsControlSize));
                    if (go.GetComponent<Slider>() is Slider slider) (slider.minValue, slider.maxValue, slider.wholeNumbers) = (0, StartSettings.SettingsSliderMax, true);
                    if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) ListTemplate(dropdown, name);
                    if (handler.Length > 0) Join(settings, go, typeof(ClientSettings).GetMethods().First(m => m.Name == handler));
                }
            }
        }

        /// <summary>
        /// A dropdown's list template (hidden), under the dropdown: its own canvas over the others' (the blocker behind
        /// it closes the list), its viewport's content a column of items a control's size, the item a toggle with its
        /// image and label; the options the panel's code names (StartSettings.SettingsDropdownOptions).
        /// </summary>
        static void ListTemplate(TMP_Dropdown dropdown, string name)
        {
            RectTransform template = UI<RectTransform>(dropdown.gameObject, "Template");
            Canvas canvas = template.gameObject.AddComponent<Canvas>();
            (canvas.overrideSorting, canvas.sortingOrder) = (true, StartSettings.DropdownListSortingOrder);
            template.gameObject.AddComponent<GraphicRaycaster>();
            template.localPosition = new Vector3(0f, -StartSettings.SettingsControlSize.y / 2, 0f);
            RectTransform content = UI<RectTransform>(UI<RectTransform>(template.gameObject, "Viewport").gameObject, "Content");
            content.sizeDelta = new Vector2(StartSettings.SettingsControlSize.x, 0f);
            content.gameObject.AddComponent<VerticalLayoutGroup>();
            RectTransform item = UI<RectTransform>(content.gameObject, "Item");
            item.sizeDelta = StartSettings.SettingsControlSize;
            item.gameObject.AddComponent<Image>();
            item.gameObject.AddComponent<Toggle>();
            dropdown.itemText = UI<TextMeshProUGUI>(item.gameObject, "Item Label");
            template.gameObject.SetActive(false);
            dropdown.template = template;
            if (StartSettings.SettingsDropdownOptions.TryGetValue(name, out string[] options))
                dropdown.AddOptions(options.ToList());
        }

        /// <summary>The rectangle of a grid's cell: the first's centre, a column to the right and a row down a step.</summary>
        static Rect Cell(Vector2 first, int column, int row, Vector2 size) =>
            new Rect(first.x + column * StartSettings.SettingsStep.x, first.y - row * StartSettings.SettingsStep.y, size.x, size.y);

        /// <summary>The object lies on the screen at the rectangle's centre, with an image to take the clicks (when it has none).</summary>
        static void Place(GameObject go, Rect place)
        {
            RectTransform rect = go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
            rect.sizeDelta = place.size;
            rect.position = new Vector3(place.x, place.y, 0f);
            if (go.GetComponent<Graphic>() == null) go.AddComponent<Image>();
        }

        /// <summary>The control's change (a click on a plain object) calls the handler, with the new value where it takes one.</summary>
        static void Join(ClientSettings settings, GameObject go, MethodInfo handler)
        {
            void Call(object value) => handler.Invoke(settings, handler.GetParameters().Length == 0 ? null : new[] { value });
            if (go.GetComponent<Toggle>() is Toggle toggle) toggle.onValueChanged.AddListener(on => Call(on));
            else if (go.GetComponent<Slider>() is Slider slider) slider.onValueChanged.AddListener(value => Call(value));
            else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.onValueChanged.AddListener(index => Call(index));
            else if (go.GetComponent<TMP_InputField>() is TMP_InputField field) field.onValueChanged.AddListener(text => Call(text));
            else (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(() => Call(null));
        }
    }
}
