using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// The panel's prizes: the machine's play state, each prize's state (it goes one step further
/// with each win), the machine cooldowns after a free play, and the collection of the machine.
/// </summary>
public partial class GachaPrizePanel
{
    /// <summary>What the player has of a prize: not yet, new (won, not seen), then collected once more with each win.</summary>
    public enum PrizeState
    {
        NotOwned,
        New,
        Collected
    }

    /// <summary>The player who plays on the panel.</summary>
    public class PanelPlayer
    {
        public string userDisplayName;
    }

    private readonly Dictionary<string, PrizeState> prizeStates = new Dictionary<string, PrizeState>();
    private readonly Dictionary<string, float> machineCooldownEnds = new Dictionary<string, float>();

    /// <summary>How the machine is played now.</summary>
    public PtoA.PlayState playState;

    /// <summary>Whether every prize of the machine's collection is owned.</summary>
    public bool CompletedCollection { get; private set; }

    /// <summary>The collection of the panel's machine (an empty one when the list has none for it).</summary>
    public GachaCategory thisCategory =>
        GachaPrizeDetailsList.Instance.categories.FirstOrDefault(c => c.machineName == machineName) ?? new GachaCategory { machineName = machineName };

    public PanelPlayer thisPlayer => new PanelPlayer { userDisplayName = PlayableEntity.Instance != null ? PlayableEntity.Instance.Nickname : string.Empty };

    public PrizeState GetprizeStatus(string prizeName) => prizeStates.TryGetValue(prizeName, out PrizeState state) ? state : PrizeState.NotOwned;

    public void SetPrizeStatus(string prizeName, PrizeState state) => prizeStates[prizeName] = state;

    /// <summary>The new prizes have been seen: they count as collected.</summary>
    public void MarkAsSeen()
    {
        foreach (string prize in prizeStates.Where(p => p.Value == PrizeState.New).Select(p => p.Key).ToList())
            prizeStates[prize] = PrizeState.Collected;
    }

    /// <summary>Whether the prize earns a free play: the player did not have it yet.</summary>
    public bool Playstate_FREE_Check(string prizeName) => GetprizeStatus(prizeName) == PrizeState.NotOwned;

    /// <summary>The machine of that board waits the duration before it plays for free again.</summary>
    public void SetMachineCooldown(string boardID, float duration) => machineCooldownEnds[boardID] = Time.time + duration;

    /// <summary>The collection counts as completed once every one of its prizes is owned.</summary>
    public void UpdateCollectionProgress()
    {
        GachaCategory category = thisCategory;
        CompletedCollection = category.prizeNames.Count > 0 && category.prizeNames.All(prize => GetprizeStatus(prize) != PrizeState.NotOwned);
    }
}
