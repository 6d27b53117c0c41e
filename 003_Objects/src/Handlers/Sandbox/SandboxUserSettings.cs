using System;
using System.Collections.Generic;
using Handlers.LobbyHandlers;
using Newtonsoft.Json;

namespace Handlers.Sandbox
{
    /// <summary>
    /// What the player set up in the sandbox: the unlockable picked for each cosmetic slot, the
    /// outfit's colours and gender, the colour panel and filters, and the lobby's role setup.
    /// </summary>
    [Serializable]
    public class SandboxUserSettings
    {
        /// <summary>The cosmetic slots (unlockable types by name) a cosmetic can be worn in.</summary>
        private static readonly string[] CosmeticSlots =
        {
            "HEAD_TOP", "HEAD_BOTTOM", "BODIES", "SKIN", "ACCESORIES_HAT", "ACCESORIES_FACE", "ACCESORIES_FACE_COVERING"
        };

        /// <summary>The unlockable picked, by the type of its slot.</summary>
        public Dictionary<string, SelectedUnlockable> unlockableSelected = new Dictionary<string, SelectedUnlockable>();

        /// <summary>The type worn in each slot ("" while the slot is empty).</summary>
        public Dictionary<string, string> CosmeticFocus = new Dictionary<string, string>();

        public UnlockableColors unlockableColor;
        public EGenderType genderType;
        public bool colorPanelOn;
        public ColorType colorType;
        public ColorSkinType colorSkinType;
        public string playerOutfit;
        public string playerFacialFeature;
        public string playerAccessories;

        /// <summary>Whether the head slot wears the face covering rather than the hat.</summary>
        public bool har;

        public SandboxFilterSetup FilterSetup = new SandboxFilterSetup();
        public LobbySettingsProperties lobbySetup = new LobbySettingsProperties();

        public SandboxUserSettings()
        {
            foreach (string slot in CosmeticSlots)
                CosmeticFocus[slot] = "";
        }

        /// <summary>Picks the unlockable for the slot of the type.</summary>
        public void SetUnlockableDict(string type, string unlockableName)
        {
            unlockableSelected[type] = new SelectedUnlockable(unlockableName);
            CosmeticFocus[type] = type;
        }

        /// <summary>Empties the slot of the type.</summary>
        public void RemoveFromUnlockableDict(string type)
        {
            unlockableSelected.Remove(type);
            CosmeticFocus[type] = "";
        }
    }

    /// <summary>Whether the owned banners and cards show in the cosmetic grid.</summary>
    [Serializable]
    public class SandboxFilterSetup
    {
        public bool ownedBannerCategory = true;
        public bool ownedCardCategory = true;
    }

    /// <summary>
    /// An unlockable picked for a slot, by name (its last two characters number it), with the
    /// colour it is shown in and the timer its colour cycle runs on.
    /// </summary>
    [Serializable]
    public class SelectedUnlockable
    {
        public string selected;
        public ColorType colorType;

        /// <summary>Seconds into the colour cycle (kept under 16).</summary>
        [JsonIgnore] public float timer;

        [JsonConstructor]
        public SelectedUnlockable(string selected) => this.selected = selected ?? "";

        public SelectedUnlockable(ESlang unlockable) : this(unlockable.ToString()) { }

        public string unlockableName => selected;

        /// <summary>Whether nothing is picked.</summary>
        public bool EmptyStringId => string.IsNullOrEmpty(selected);
    }
}
