using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// The tile's parts the map selection screens set: its picture and title, its lock cover and its gamepad links.
    /// </summary>
    public partial class MapSelectionGridElement
    {
        public GameObject lockScreen;
        public MapLockScreenHandler lockScreenHandler;
        public TMP_Text lockText;
        public TMP_Text textMeshProComingSoon;
        public bool isOnline;
        public bool isLocked;

        public Image MapImage => mapImage;
        public TMP_Text TextMp => mapName;

        /// <summary>The tile button's gamepad links.</summary>
        public Navigation gamepadNav
        {
            get => button.navigation;
            set => button.navigation = value;
        }
    }

    /// <summary>
    /// The entry's parts the scroll screen sets: its picture and title, its lock cover and its details.
    /// </summary>
    public partial class MapSelectionScrollElement
    {
        public GameObject lockScreen;
        public MapLockScreenHandler lockScreenHandler;
        public TMP_Text lockText;
        public TMP_Text textMeshProComingSoon;
        public bool isOnline;
        public bool isLocked;

        [Header("Details")]
        public GameObject MapDetail;
        public GameObject MapDescription;
        public TMP_Text titleMapDescriptionLocked;
        public TMP_Text textMeshProMapDescriptionLocked;
        public TMP_Text textMeshProMapDescriptionText;
        public TMP_Text textMeshProMapFeaturesText;
        public TMP_Text textMeshProMapFeaturesDescription;
        public TMP_Text textMeshProMapRecommendedNumberPlayerText;
        public TMP_Text textMeshProMapRecommendedNumberPlayerDescription;

        public Image MapImage => mapImage;
        public TMP_Text TextMp => mapName;
    }
}
