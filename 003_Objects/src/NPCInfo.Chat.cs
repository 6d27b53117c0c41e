using System;

/// <summary>The NPC as its chat panel reads it: its ids, its looks and the state of its chat with the player.</summary>
public partial class NPC
{
    /// <summary>The chat's state with the player.</summary>
    [Serializable]
    public class EncounteredChat
    {
        /// <summary>Whether the NPC's first message (the request of a nickname) was received.</summary>
        public bool initialMessageReceived;

        /// <summary>Whether the player waits for the NPC's reply (the panel can't close meanwhile).</summary>
        public bool waitingResponse;

        public bool AllowedToSendMessage;
    }

    /// <summary>What the NPC wears.</summary>
    [Serializable]
    public class Attire
    {
        public Objects.UnlockableInfo outfitTop;

        public Objects.UnlockableInfo headCostume;

        public Objects.UnlockableInfo hairAccessory;
    }

    public EncounteredChat encounteredChat = new EncounteredChat();

    public AppearanceType appearanceType = AppearanceType.Paperdoll;

    public Attire equippedAttire = new Attire();

    /// <summary>Whether the NPC is the tutorial's.</summary>
    public bool isTutorialNPC;

    public string characterId => id;

    /// <summary>The first word of the NPC's name.</summary>
    public string firstName => string.IsNullOrEmpty(name) ? string.Empty : name.Split(' ')[0];
}
