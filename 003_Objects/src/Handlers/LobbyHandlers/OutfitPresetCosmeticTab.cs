using System;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// A tab of the outfit preset panel, for one group of cosmetics; tells the panel when its toggle
    /// is turned on.
    /// </summary>
    public class OutfitPresetCosmeticTab : MonoBehaviour
    {
        public Toggle tabToggle;
        public Image tabIcon;

        [SerializeField] protected string cosmeticsGroupKey;
        [SerializeField] protected RectTransform optimizedUIParent;

        public event EventHandler OnTabSelected;

        /// <summary>
        /// Hooks the tab's toggle (once, however often it is called).
        /// </summary>
        public void SetupToggles()
        {
            tabToggle.onValueChanged.RemoveListener(OnToggleChanged);
            tabToggle.onValueChanged.AddListener(OnToggleChanged);
        }

        private void OnToggleChanged(bool isOn)
        {
            if (isOn)
                OnTabSelected?.Invoke(this, EventArgs.Empty);
        }
    }
}
