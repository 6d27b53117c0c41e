using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler
{
    /// <summary>The presets' category, their scroll, the preset navigated to and the star of the one in use.</summary>
    public partial class PresetPanelHandler
    {
        public CategoryHandler presetCategory;
        public ScrollRect scrollRect;
        [SerializeField] private GameObject presetStar;

        public int CurrentPresetNav { get; private set; }

        public void SetCurrentPresetNav(int index) => CurrentPresetNav = index;

        /// <summary>The star shows while a preset is in use.</summary>
        public void UpdatePresetStar()
        {
            if (presetStar != null)
                presetStar.SetActive(CurrentPresetNav > 0);
        }
    }
}
