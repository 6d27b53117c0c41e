using System.Linq;
using Handlers.Sandbox;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Handlers.LobbyHandlers
{
    public partial class SandboxUnlockableGridItem
    {
        /// <summary>The item's object in the grid (the one pressed).</summary>
        public GameObject mainObject;

        /// <summary>
        /// The cosmetic tab (its ECosmeticTab name) of the slot the item is picked in;
        /// ECosmetics.Default's name while it is picked in none.
        /// </summary>
        public string IsSelected
        {
            get
            {
                string name = unlockableInfo != null ? unlockableInfo.uniqueName : null;
                foreach (var picked in GameSettingsHandler.SandboxUserSettings.unlockableSelected.Where(p => !p.Value.EmptyStringId))
                {
                    if (picked.Value.unlockableName == name)
                        return SandboxUnlockableMapping.GetTabOfType(picked.Key) ?? picked.Key;
                }
                return ECosmetics.Default.ToString();
            }
        }

        /// <summary>The item shows the cosmetic (the model made for it).</summary>
        public void SetCosmetic(CosmeticSandboxUnlockable cosmetic) => unlockablePrefab = cosmetic;

        /// <summary>Presses the item, as a click on it would; select also makes it the selected object.</summary>
        public void HandleInputHere(bool select = true)
        {
            GameObject target = mainObject != null ? mainObject : gameObject;
            if (select && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(target);
            ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }
    }
}
