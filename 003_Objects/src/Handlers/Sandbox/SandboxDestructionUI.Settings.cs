using UnityEngine;
using UnityEngine.EventSystems;

namespace Handlers.Sandbox
{
    public partial class SandboxDestructionUI
    {
        [SerializeField] private MainUIButtonHandler mainUIButtonHandler;

        /// <summary>The page's tab.</summary>
        public MightexUITabSelectable mightexUITabSelectable;

        /// <summary>The page's button.</summary>
        public MainUIButtonHandler MainUIButtonHandler => mainUIButtonHandler != null ? mainUIButtonHandler : mainUIButtonHandler = GetComponentInChildren<MainUIButtonHandler>();

        /// <summary>The pointer left the buildings: the building preview is hidden.</summary>
        public void HandlePointerExit(PointerEventData eventData)
        {
            if (buildingSprite != null)
                buildingSprite.gameObject.SetActive(false);
        }
    }
}
