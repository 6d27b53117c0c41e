/*
 * Builds map selection tiles. Each grid element routes pointer enter and select to the handler's
 * locked-map visuals and routes pointer exit and deselect to clearing them. A click stores the map
 * as the preference, and all these calls carry the tile's index. Listeners are removed when the
 * tile is destroyed. The scroll element only holds references to a map's image, lock, cost, beta,
 * name and coming-soon visuals.
 */
using Managers;
using Objects;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers
{
    public partial class MapSelectionGridElement : MonoBehaviour
    {
        [Separator("Logic UI")] 
        [SerializeField] private EventTrigger pointerTrigger;
        [SerializeField] private Button button;
        
        [Separator("References")] 
        public Image mapImage;
        public GameObject lockedIcon;
        public TextMeshProUGUI lockedCostText;
        public Image betaImage;
        public Image bordersImage;
        public TMP_Text mapName;
        public Image pinImage;
        public GameObject comingSoon;
        
        /// <summary>
        /// Entries are appended to the trigger list, so this should run once per element; a second
        /// call adds duplicate listeners.
        /// </summary>
        public void Init(MainMenuScreenHandler _menuHandler, MapSelectionHandler _handler, byte _index, ESoundUI buttonSound)
        {
            EventTrigger.Entry toggleColorEntryOn = new EventTrigger.Entry { eventData = new PointerEventData(EventSystem.current)
                {
                    pointerId = -1,
                }, eventID = EventTriggerType.PointerEnter};
            // Hover and keyboard or controller selection share the same show and clear calls, so
            // either input path previews the locked state.
            toggleColorEntryOn.callback.AddListener((data) => {_handler.HandleMapLockedVisuals(_index);});
            pointerTrigger.triggers.Add(toggleColorEntryOn);
            
            EventTrigger.Entry toggleColorEntryOff = new EventTrigger.Entry { eventData = new PointerEventData(EventSystem.current)
                {
                    pointerId = -2,
                }, eventID = EventTriggerType.PointerExit};
            toggleColorEntryOff.callback.AddListener((data) => {_handler.ClearMapLockedVisuals(_index);});
            pointerTrigger.triggers.Add(toggleColorEntryOff);

            EventTrigger.Entry selectColorEntryOn = new EventTrigger.Entry { eventData = new PointerEventData(EventSystem.current)
                {
                    pointerId = -3,
                }, eventID = EventTriggerType.Select};
            selectColorEntryOn.callback.AddListener((data) => {_handler.HandleMapLockedVisuals(_index);});
            pointerTrigger.triggers.Add(selectColorEntryOn);

            EventTrigger.Entry selectColorEntryOff = new EventTrigger.Entry { eventData = new PointerEventData(EventSystem.current)
                {
                    pointerId = -4,
                }, eventID = EventTriggerType.Deselect};
            selectColorEntryOff.callback.AddListener((data) => {_handler.ClearMapLockedVisuals(_index);});
            pointerTrigger.triggers.Add(selectColorEntryOff);

            button.onClick.AddListener(() => _handler.SetMapPreference(_index));
        }

        private void OnDestroy()
        {
            // Removes every trigger entry, including any set in the inspector, not only the four
            // added by Init.
            pointerTrigger.triggers.Clear();
            button.onClick.RemoveAllListeners();
        }
    }

    public partial class MapSelectionScrollElement : MonoBehaviour
    {
        public Image mapImage;
        public GameObject lockedIcon;
        public TextMeshProUGUI lockedCostText;
        public Image betaImage;
        public TMP_Text mapName;
        public GameObject comingSoon;
    }
}
