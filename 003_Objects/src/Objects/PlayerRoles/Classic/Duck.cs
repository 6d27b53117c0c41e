/*
 * Base killer role for the duck team, with a cooldown kill button and a budget-driven sabotage
 * button. Start clears tasks after half a second, builds both buttons and sets PrimaryRole to
 * Crewmate. Several paths switch on Plugin.WouldlikeToLoad, which decides whether the buttons
 * start ready and whether KillTargetPredicate is registered with PlayerManager as this player's
 * target filter. Sabotage clicks ask the budget menu for a resource through EventManager, and its
 * replies deactivate or restore the button and add or remove the predicate. A kill runs through
 * OnKillClick, SetKillTarget and DoKillTarget. Destroying the role runs the FinishShipTasks timer
 * at once.
 */
using Managers.SettingsManagers;
using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Handlers;
using JetBrains.Annotations;
using Managers.PlayerManagers;
using UnityEngine;
using Managers;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.Duck)]
public partial class Duck : ClassicRole, IKillerRole
{
    // Buttons
    protected UICooldownButton killButton;
    /// <summary>
    /// Created in CreateSabotageButton and shared with subclasses; Drone adds a ready action to it
    /// and restarts it.
    /// </summary>
    protected UIButton sabotageButton;

    #region Setup

    public override string Name => RoleType.Duck.LocalizedRoleName();

    public override string SpotlightText
    {
        get
        {
            return RoleType.Duck.LocalizedRoleDescription();
        }
    }
    public override string OverrideSpotlightText => RoleType.Duck.LocalizedRoleDescriptionOverride();
    
    public override bool HasSpotlightOverride => false;

    public override Color Color => ColorManager.LightBlue;

    protected override bool CanVent => false;

    public override bool CanSeeInDark => false;

    public override bool TasksAreFake => false;

    protected override bool CanUseSecretPassageways => false;
    
    public override bool CanHaveSpecialTasks => false;

    public override ESoundSFX IntroSound => default;

    public override string TeamName => RoleType.Duck.LocalizedTeam();
    public override string EjectionText => RoleType.Duck.LocalizedTeam();

    public override int Difficulty => 0;

    /// <summary>
    /// A plain duck reports no win for any winner role.
    /// </summary>
    public override bool DidWin(RoleType winnerRole) => false;

    /// <inheritdoc cref="PlayableEntity.Start"/>
    public override void Start()
    {
        base.Start();

        // Tasks are cleared after a 0.5 s delay rather than immediately.
        ClearTasksDelayed(0.5f);
        CreateKillButton();
        CreateSabotageButton();
        
        PrimaryRole = RoleType.Crewmate;
        SelfViewModifierPriority = 25;
    }

    /// <summary>
    /// Creates the sabotage button at the start of the round.
    /// </summary>
    protected void CreateSabotageButton()
    {
        sabotageButton = UIButtonHandler.CreateUIButton(UIHandler.Instance.BottomCenterLayout, ESprite.Custom, "short_sabotage", OnSabotageClick);
        sabotageButton.SetImageAndCooldown(ESprite.Custom, "budget_sabotage", 1.5f);
        sabotageButton.AddTimerText();
        // The button starts ready only when WouldlikeToLoad is false.
        sabotageButton.OnTimerReady(!Plugin.WouldlikeToLoad);
        IngameUIManager.Instance.TimerIndicators.SetText(UIBarIndicatorType.Sabotage, LocalizationHandler.Localize("short_sabotage", "Sabotage"));

        if (Plugin.WouldlikeToLoad)
        {
            PlayerManager.Instance.AddPlayerPredicate(this,
                (Func<PlayableEntity, bool>)KillTargetPredicate);
        }

        // Handles the budget menu reply. A send result locks the button with "10m" text and
        // registers the kill predicate. A cancel result restores the text, reactivates and
        // restarts the button, turns UseRippers off and removes the predicate.
        EventManager.RegisterEvent(EventHandler.Events.RecievedBudgetMenuResource.ToString(), (Action<(string, int)>)delegate((string, int) res)
        {
            if (res.Item1 == BudgetMenu.BM_SABOTAGE_SEND)
            {
                sabotageButton.Deactivate();
                sabotageButton.Cooldown.SetTimerText("10m");

                if (Plugin.WouldlikeToLoad)
                    PlayerManager.Instance.AddPlayerPredicate(this, KillTargetPredicate);
            }
            if (res.Item1 == BudgetMenu.BM_SABOTAGE_SEND_CANCEL)
            {
                sabotageButton.Cooldown.SetTimerText();
                sabotageButton.Activate();
                sabotageButton.Restart(true);
                UseRippers = false;

                if (Plugin.WouldlikeToLoad)
                    PlayerManager.Instance.RemovePlayerPredicate(this);
            }
        });

        // Once crew sabotage starts, UseRippers turns on and the predicate is removed. With
        // WouldlikeToLoad set the handler stops there; otherwise the button is shown only when the
        // sabotage count is above zero, so a count of 0 hides it.
        EventManager.RegisterEvent(EventHandler.Events.SabotagingCrew.ToString(), (Action<(string, int)>)delegate((string type, int numOfSabs) res)
        {
            UseRippers = true;

            if (Plugin.WouldlikeToLoad)
                    PlayerManager.Instance.RemovePlayerPredicate(this);

            if (Plugin.WouldlikeToLoad)
                return;
            
            if (res.numOfSabs > 0)
                sabotageButton.gameObject.SetActive(true);
            else
                sabotageButton.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Create the duck's kill button at the start of the round for players.
    /// </summary>
    protected void CreateKillButton()
    {
        // Kill cooldown of 50 with OnKillClick as its action; whether it starts ready depends on
        // WouldlikeToLoad.
        killButton = UICooldownButtonHandler.CreateUICooldownButton(this, 50, ESprite.DuckHit, OnKillClick);

        if (Plugin.WouldlikeToLoad)
        {
            killButton.OnTimerReady(false);
            
            PlayerManager.Instance.AddPlayerPredicate(this, KillTargetPredicate);
        }
        else
        {
            killButton.OnTimerReady(true);
        }
    }

    /// <summary>
    /// Function to filter targets via PlayerManager. Players allowed to kill are identified here.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        // Any other living player may be killed, but a fellow duck.
        return Owner.CheckKillTargetPredicate(target) && target.PlayerRole is not Duck;
    }

    /// <summary>
    /// Gets the duck's kill button.
    /// </summary>
    public UIButton GetKillButton() => killButton;

    /// <summary>
    /// Shows or hides the kill button, and reactivates it only when showing it.
    /// </summary>
    public void ReactivateKillButton(bool enable)
    {
        killButton.gameObject.SetActive(enable);
        
        if (enable)
            killButton.Activate();
    }

    #endregion

    #region Actions

    /// <inheritdoc cref="ClassicRole.OnStartRound"/>
    public override void OnStartRound()
    {
        base.OnStartRound();

        // Puts the sabotage button into its cooldown state; the second argument is true only when
        // WouldlikeToLoad is false.
        sabotageButton.OnCooldown(false, !Plugin.WouldlikeToLoad);

        if (Plugin.WouldlikeToLoad && sabotageButton != null)
            PlayerManager.Instance.KilledPlayers.ForEach(delegate (PlayableEntity x)
            {
                // Ghost entities keep their object outline; every other killed player has it
                // removed.
                if (x.GetComponent<Ghost>() == null)
                    x.RemovePriorityOutline(EGlowPriority.Object);
            });
    }

    /// <summary>
    /// Requests the sabotage resource from the budget menu.
    /// </summary>
    private void OnSabotageClick()
    {
        // Rippers turn on at click time; a cancel reply from the budget menu turns them back off.
        UseRippers = true;

        // Sends the sabotage-send key with the minimum minigame cost; the reply arrives through
        // the RecievedBudgetMenuResource handler.
        EventManager.TriggerEvent(EventHandler.Events.GetBudgetMenuResource, (BudgetMenu.BM_SABOTAGE_SEND, Plugin.MinMinigameCost));
    }

    /// <summary>
    /// Finalizes the duck's kill and disables the button.
    /// </summary>
    protected void OnKillClick()
    {
        // True when the current target passes the kill predicate, is not a ghost and the button is
        // ready.
        bool escapedToGhost =
            KillTargetPredicate(KillTarget) && KillTarget.GetComponent<Ghost>() == null &&
            killButton.IsReady;

        // A ghost target with a ready button puts the button on a 30 s cooldown and ends the click
        // without a kill.
        if (KillTarget != null && KillTarget.GetComponent<Ghost>() != null && killButton.IsReady)
        {
            killButton.ActivateCooldown(30f);
            return;
        }

        // The click also ends when escapedToGhost is true or when SetKillTarget reports failure.
        if (escapedToGhost || !SetKillTarget())
            return;

        // With WouldlikeToLoad set, a target that fails the predicate gets a zero short cooldown
        // instead of a kill.
        if (Plugin.WouldlikeToLoad && !KillTargetPredicate(KillTarget))
        {
            killButton.SetShortCooldown(0);
            return;
        }

        // The cooldown starts before the kill request is made.
        killButton.ActivateCooldown();
        DoKillTarget();
    }

    /// <inheritdoc cref="PlayableEntity.OnDeath"/>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);

        killButton.gameObject.SetActive(false);
        sabotageButton.gameObject.SetActive(false);
    }

    /// <inheritdoc cref="PlayableEntity.OnEnterVent"/>
    public override void OnEnterVent(VentHandler vent, bool setCooldown = true)
    {
    }

    /// <inheritdoc cref="PlayableEntity.OnExitVent"/>
    public override void OnExitVent(VentHandler vent, bool setCooldown = true)
    {
    }

    /// <inheritdoc cref="PlayableEntity.OnDestroy"/>
    public override void OnDestroy()
    {
        // Runs the FinishShipTasks timer immediately, before the base teardown.
        GameTimerManager.Instance.DoTaskNow(ETaskType.FinishShipTasks.ToString());

        base.OnDestroy();
    }

    #endregion
}
