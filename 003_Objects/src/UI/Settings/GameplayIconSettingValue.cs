using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Settings
{
    /// <summary>A pack of gameplay settings: its name.</summary>
    [Serializable]
    public class GameplaySettingsPack
    {
        public string packName;
    }

    /// <summary>A gameplay icon setting: its toggle; OnValueChanged tells of each change, with the setting's pack.</summary>
    public class GameplayIconSettingValue : MonoBehaviour
    {
        [SerializeField] private Toggle toggle;
        [SerializeField] private GameplaySettingsPack pack = new GameplaySettingsPack();

        public static event Action<GameplaySettingsPack> OnValueChanged;

        private void OnEnable()
        {
            if (toggle != null)
                toggle.onValueChanged.AddListener(Changed);
        }

        private void OnDisable()
        {
            if (toggle != null)
                toggle.onValueChanged.RemoveListener(Changed);
        }

        private void Changed(bool value) => OnValueChanged?.Invoke(pack);
    }
}
