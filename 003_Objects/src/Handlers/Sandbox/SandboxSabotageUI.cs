/*
 * Drives one sabotage entry in the sandbox settings. SetSabotage stores the sabotage's data, and
 * the id getters and the incompatibility check then read that stored data; before SetSabotage they
 * return null or false. The icon size comes from a per-map table keyed by MapManager.CurrentMap.
 * SetExcluded switches between that map's normal and excluded sizes, so the current map matters
 * whenever either method runs. Toggle changes save the whole cheat set through SandboxController.
 */
using Handlers.Sandbox;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utilities;

namespace Handlers.Sandbox
{
    public partial class SandboxSabotageUI : MonoBehaviour
    {
        /// <summary>
        /// These hold the icon's width and height for one map, applied as the icon rect's
        /// sizeDelta, with one size for normal and one for excluded.
        /// </summary>
        [System.Serializable]
        public struct SandboxSabotageIconData
        {
            public Vector2 iconSize;
            public Vector2 excludedIconSize;
        }
        
        [Header("Data")]
        [SerializeField] private SerializableDictionary<EMap, SandboxSabotageIconData> mapSabotageData;
        
        [Header("UI")]
        [SerializeField] private TextMeshProUGUI title;
        [SerializeField] private Image icon;
        [SerializeField] private Toggle toggle;
        [SerializeField] private EventTrigger eventTrigger;
        
        [Header("Borders")]
        [SerializeField] private CanvasGroup canvasGroup;
        public Image highlight;
        
        [Header("Excluded Sabotages")]
        [SerializeField] private Transform excludedSabotagesParent;
        [SerializeField] private GameObject excludedSabotagePrefab;

        private SabotageButtonData buttonData;
        private bool isExcluded;

        /// <summary>
        /// The entry shows the sabotage: its name, its sandbox icon (else its first picture) at the map's icon size, and
        /// its toggle as the sabotage starts (on by default or not).
        /// </summary>
        public void SetSabotage(SabotageButtonData sabotage, SabotagePanelData sabotagePanelData)
        {
            buttonData = sabotage;
            title.SetText(sabotage.NameTranslationKey);
            // For example, with no sandbox icon and three sabotage sprites the first sprite is
            // shown. With no sandbox icon and a null or empty sprite array, the sprite is set to
            // null.
            icon.sprite = sabotage.sandoxIcon != null ? sabotage.sandoxIcon
                : sabotage.saboSprites != null && sabotage.saboSprites.Length > 0 ? sabotage.saboSprites[0] : null;
            if (mapSabotageData != null && mapSabotageData.TryGetValue(MapManager.CurrentMap, out SandboxSabotageIconData iconData))
                icon.rectTransform.sizeDelta = iconData.iconSize;
            SyncToggle(sabotage.toggledByDefault);
            // This restores full opacity and an interactable toggle, hides the excluded mark and
            // reapplies the normal icon size, so a reused entry loses any earlier excluded look.
            SetExcluded(false);
        }

        /// <summary>Like the other sandbox toggles, any change saves the full cheat set.</summary>
        public void SwitchToggleChanged()
        {
            SandboxController.SaveCheats();
        }

        public void SyncToggle(bool value)
        {
            // Unity's Toggle raises onValueChanged when the isOn setter changes the value. So if
            // SwitchToggleChanged is wired to that event, syncing also saves the cheats.
            toggle.isOn = value;
        }
        
        /// <summary>An excluded sabotage can't be toggled, shows faded, and shows its excluded mark.</summary>
        public void SetExcluded(bool _isExcluded)
        {
            isExcluded = _isExcluded;
            // Only interactability changes here; isOn keeps its value, so IsToggleOn can still
            // report an excluded sabotage as on.
            toggle.interactable = !_isExcluded;
            if (canvasGroup != null)
                canvasGroup.alpha = _isExcluded ? 0.5f : 1f;
            if (excludedSabotagesParent != null)
                excludedSabotagesParent.gameObject.SetActive(_isExcluded);
            if (mapSabotageData != null && mapSabotageData.TryGetValue(MapManager.CurrentMap, out SandboxSabotageIconData iconData))
                icon.rectTransform.sizeDelta = _isExcluded ? iconData.excludedIconSize : iconData.iconSize;
        }

        public string GetSabotageId()
        {
            // Returns null until SetSabotage has stored data.
            return buttonData != null ? buttonData.sabotageId : null;
        }
        
        public string GetSabotageTaskId()
        {
            return buttonData != null ? buttonData.sabotageTaskId : null;
        }

        public EventTrigger GetEventTrigger()
        {
            return eventTrigger;
        }
        
        public bool IsToggleOn()
        {
            return toggle.isOn;
        }
        
        /// <summary>Whether the sabotage can't run at the same time as this one.</summary>
        public bool IsIncompatibleSabotagesAtTheSameTime(string sabotageId)
        {
            // The match uses exact string equality through Array.IndexOf. Only this entry's own
            // list is searched, so the check gives a result for one direction only.
            return buttonData != null && buttonData.incompatibleSabotagesAtTheSameTime != null
                && System.Array.IndexOf(buttonData.incompatibleSabotagesAtTheSameTime, sabotageId) >= 0;
        }
    }
}
