/*
 * Shows and edits one keyboard binding, the entry for type in GeneralSettings.Keybinds. Start
 * loads and displays it and wires the button to run the manager's WaitForKeybind coroutine for
 * this handler; SetKeybind stores a new code, resaves all settings and has the manager set its
 * keys up again.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Managers;
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Handlers.CommonHandlers
{
    public partial class KeybindHandler : MonoBehaviour
    {
        public Keybind type;
        [SerializeField] private TextMeshProUGUI text;
        [SerializeField] private Button button;
        [SerializeField] private SettingsKeybindManager manager;
        public KeyCode value;
        public KeyCode[] execptionKeys;

        void Start()
        {
            // A missing entry leaves keyCode at KeyCode.None, which is shown as None.
            GeneralSettings.Keybinds.TryGetValue(type, out var keyCode);
            value = keyCode;
            text.text = value.ToString();
            if (value.Equals(KeyCode.None))
            {
                text.text = "None";
            }

            button.onClick.AddListener(ListenForKeybind);
        }
        
        public void SetKeybind(KeyCode code)
        {
            text.text = code.ToString();
            value = code;

            GeneralSettings.Keybinds[type] = value;
            GeneralSettings.ResaveAllSettings();
            manager.SetupKeys();
            if (code.Equals(KeyCode.None))
            {
                text.text = "None";
            }
        }

        private void ListenForKeybind()
        {
            manager.StartCoroutine(manager.WaitForKeybind(this));
        }
    }
}
