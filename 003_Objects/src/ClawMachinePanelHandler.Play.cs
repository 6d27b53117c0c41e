using System.Collections;
using System.Linq;
using Assets.Scripts.Objects;
using ClawMachine;
using Objects;
using UnityEngine;

/// <summary>
/// Playing the selected machine, and what the machine tiles ask of the panel: its prizes, its seasonal
/// out-of-order picture, and a refresh.
/// </summary>
public partial class ClawMachinePanelHandler
{
    /// <summary>The pictures of a machine tile's states.</summary>
    public partial class ClawMachineSprites
    {
        public Sprite exhaustedImageSprite;
        public Sprite surpriseImageSprite;
        public Sprite disableFrameSprite;
        public Sprite lockedFrameSprite;
        public Sprite brandedFrameSprite;
    }

    /// <summary>The gamepad, as the claw reads it.</summary>
    private readonly ClawMachineControllerPartner controllerPartner = new ClawMachineControllerPartner();

    /// <summary>The picture a seasonal machine showed before it went out of order.</summary>
    private Sprite seasonalOutOfOrderSprite;

    /// <summary>Plays the selected machine: the backend decides the prize, which is then shown with what it brought.</summary>
    private void PlayMachine()
    {
        if (this.isPlayingMachine || this.selectedMachine == null)
        {
            return;
        }
        this.StartCoroutine(this.C_PlayMachine(this.selectedMachine));
    }

    private IEnumerator C_PlayMachine(string machineKey)
    {
        this.isPlayingMachine = true;
        this.currentState = ClawMachineState.Dropped;
        var task = GachaMachinesNetworkManager.Instance.PlayGachaMachine(machineKey);
        yield return IEnumUtils.WaitUntil(() => task.IsCompleted);
        GachaPlayWinnings winnings = DataHelper.GetResponseFromTask(task);
        if (winnings != null)
        {
            this.cachedPrize = winnings;
            this.currentState = ClawMachineState.PrizeClaimed;
            if (winnings.gachaPrize != null)
            {
                this.ShowPrize(winnings.gachaPrize);
            }
            yield return this.AddAndShowPrizes(winnings);
        }
        else
        {
            TooltipHandler.Instance.AddAlert(null, "Gacha/CustomizePanelUI/machineError".AsLocalizedKey(), true, true);
        }
        this.currentState = ClawMachineState.Idle;
        this.isPlayingMachine = false;
        this.SetupMachineButtons(Globals.Instance.clawMachines.TryGetValue(machineKey, out GachaMachine machine) ? machine : null);
    }

    /// <summary>Whether the selected machine has free pulls left.</summary>
    private bool HasFreePlays() => this.selectedMachine != null && DataHelper.UserData.userData.GetFreeAvailablePullCount(this.selectedMachine) > 0;

    /// <summary>The player's unlockable of the kind with the id (any id when empty) and shown name; null when they have none.</summary>
    private UnlockableInfo GetStoredUnlockable(string unlockableId, BaseUnlockablePrefabHandler.UnlockableType type, string name)
    {
        return Globals.Instance.allUnlockables.Values.FirstOrDefault(u => u != null
            && (string.IsNullOrEmpty(unlockableId) || u.id == unlockableId)
            && u.type == type
            && DataHelper.UserData.userData.unlockableData.Contains(u.id)
            && (u.displayName == name || u.uniqueName == name));
    }

    /// <summary>Shows the picture a seasonal machine had, on the panel's alternate prize image.</summary>
    public void SetSeasonalOutOfOrderImg(Sprite sprite)
    {
        this.seasonalOutOfOrderSprite = sprite;
        if (this.altPrizeImage != null)
        {
            this.altPrizeImage.sprite = sprite;
        }
    }

    /// <summary>Lists the machine's prizes, one tier each, under the panel's prize tiers.</summary>
    public void SetClawMachinePrizes(GachaMachine machine, Transform anchor)
    {
        this.EmptyParent(this.prizeTierContainer);
        UnlockableBannerTier bannerTier = new UnlockableBannerTier();
        foreach (GachaPossiblePrize prize in machine.possiblePrizes)
        {
            Instantiate(this.prizeTierPrefab, this.prizeTierContainer).InitializePrize(bannerTier, prize);
        }
    }

    /// <summary>Shows every machine's state again.</summary>
    public void RefreshMachineUI() => this.RefreshClawMachines();

    /// <summary>Tells the player they pulled everything the event's machine holds.</summary>
    public void SetEventAllPulledPopup() => this.ShowEventAllCollectedPopup();
}
