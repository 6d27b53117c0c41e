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
        /// <summary>
        /// Public, unlike the other serialized references, so other code can reach the highlight
        /// image directly.
        /// </summary>
        public Image highlight;
        
        [Header("Excluded Sabotages")]
        [SerializeField] private Transform excludedSabotagesParent;
        [SerializeField] private GameObject excludedSabotagePrefab;

        private SabotageButtonData buttonData;
        /// <summary>
        /// Tracks whether this sabotage is excluded; SetExcluded receives the new value.
        /// </summary>
        private bool isExcluded;

        public void SetSabotage(SabotageButtonData sabotage, SabotagePanelData sabotagePanelData)
        {
        }

        public void SwitchToggleChanged()
        {
        }

        public void SyncToggle(bool value)
        {
        }
        
        public void SetExcluded(bool _isExcluded)
        {
        }

        public string GetSabotageId()
        {
            return null;
        }
        
        public string GetSabotageTaskId()
        {
            return null;
        }

        public EventTrigger GetEventTrigger()
        {
            return default(EventTrigger);
        }
        
        public bool IsToggleOn()
        {
            return default(bool);
        }
        
        public bool IsIncompatibleSabotagesAtTheSameTime(string sabotageId)
        {
            return default(bool);
        }
    }
}
