using System.Linq;
using Data;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.DuelingDodo)]
public class DuelingDodo : Dodo, IKillerRole
{
    private UICooldownButton killButton;
    private bool usedShot;
    private int tasksUntilReveal;
    /// <summary>
    /// Intro text shown to the pair; only the Dodo target's client builds the kill button.
    /// </summary>
    public override string OverrideSpotlightText => LocalizationHandler.Localize("dueling_dodo_desc2", "One of you is <b><u>Dueling Dodo</u></b>!\nTogether you and Dodo must kill off all other <b><u>Crewmates</u></b>.");
    public override string SpotlightText => RoleType.DuelingDodo.LocalizedRoleDescription();

    public override bool CanHaveSpecialTasks => false;

    public override int Difficulty => 0;

    public int TasksUntilReveal
    {
        get { return tasksUntilReveal; }
        set
        {
            // oldCount is the old count and newCount the new one; the task is only added while the count is
            // going down.
            int oldCount = tasksUntilReveal;
            int newCount = value;
            tasksUntilReveal = value;
            // This uses role-settings index 4, while Start reads index (int)RoleType.Dodo; the
            // threshold lookup must give the same setting in both places.
            if (newCount < oldCount && (float)tasksUntilReveal / DataManager.Settings.Gameplay.GetAllRoleSettings()[4].GetSettingByName(GameSetting.DuelingDodo_RevealThreshold).GetValueAsFloat() <= 0.5f)
            {
                var rmp = ClientManager.LocalRealPlayer;
                // Example: with a threshold of 6, the Find Target task is added when the count
                // goes from 4 to 3 (3/6 = 0.5). It is added only once.
                if (rmp.GetCustomRoleTask<FindTargetTask>() == null)
                {
                    Debug.Log("Adding Find The Target Task");
                    rmp.AddCustomRoleTask(new FindTargetTask());
                    GameTimerManager.Instance.SpawnTask(ETaskType.TimedShort.ToString());
                }
            }
        }
    }

    /// <inheritdoc cref="ClassicRole.DidWin"/>
    public override bool DidWin(RoleType winnerRole)
    {
        // The dueling dodo and its Dodo kill off the crewmates: it wins with the killing side.
        return winnerRole == RoleType.Duck || winnerRole == RoleType.DuelingDodo;
    }

    #region Set-up

    /// <inheritdoc cref="PlayableEntity.Start"/>
    public override void Start()
    {
        base.Start();

        // Only the local Dodo target's client gets the button, predicate and vision; on other
        // clients killButton stays null.
        if (!Equals(ClientManager.Instance.LocalDodoTarget, ClientManager.LocalRealPlayer))
            return;

        killButton = UICooldownButtonHandler.CreateUICooldownButton(this, 30, ESprite.DuckHit, OnKillClick);
        killButton.OnTimerReady(false);

        // Setting the property here starts from zero, so it does not go down and does not add the
        // find task.
        TasksUntilReveal = DataManager.Settings.Gameplay.GetAllRoleSettings()[(int)RoleType.Dodo].GetSettingByName(GameSetting.DuelingDodo_RevealThreshold).GetValueAsInt();

        PlayerManager.Instance.AddPlayerPredicate(this, KillTargetPredicate);

        PlayableEntity.ModifyObject(gameObject, g =>
        {
            VisionModifier visionModifier = g.GetComponent<VisionModifier>();
            // Gives a full 360° vision circle, radius 1.56, at priority 10.
            visionModifier.priority = 10;
            visionModifier.radius = 1.56f;
            visionModifier.maskScale = 3.46f;
            visionModifier.direction = 0f;
            visionModifier.angle = 360f;
        });
    }

    #endregion

    #region Actions

    /// <inheritdoc cref="PlayableEntity.OnReplication"/>
    public override void OnReplication(params string[] replicationData)
    {
        base.OnReplication(replicationData);
        var rmp = ClientManager.LocalRealPlayer;
        // replicationData needs at least three entries for task completions; index 2 must parse as
        // an int or the message is ignored.
        switch (replicationData[0])
        {
            case ReplicationInfo.CUSTOM_REPLICATION_START:
                switch (replicationData[1])
                {
                    case ReplicationInfo.CUSTOM_COMPLETE_DODO_TASK:
                    case ReplicationInfo.CUSTOM_COMPLETE_SPECIAL_OBJECT_TASK:
                        if (int.TryParse(replicationData[2], out int result))
                        {
                            int taskId = result;
                            if (replicationData[1] == ReplicationInfo.CUSTOM_COMPLETE_DODO_TASK)
                            {
                                rmp.CompleteTask(ETaskType.Special.ToString(), taskId);
                            }
                            else
                            {
                                // Special-object completion also clears the matching body-dispose
                                // wait task.
                                rmp.CompleteTask(ETaskType.WaitForBodyDispose.ToString(), taskId);
                                rmp.CompleteTask(ETaskType.SpecialObject.ToString(), taskId);
                            }

                            // Other clients add to the overall completed-task total; the Dodo
                            // target's client counts down toward its reveal instead.
                            if (ClientManager.LocalRealPlayer != ClientManager.Instance.LocalDodoTarget) // Track completed tasks
                                rmp.IncrementTotalCompletedTasks();
                            else
                                TasksUntilReveal--;

                            // Fires when one task is left, not zero, and can fire again on clients
                            // whose count is not changing.
                            if (TasksUntilReveal - 1 == 0)
                            {
                                Debug.Log("No longer being walked as dodo!");
                                ClientManager.Instance.LocalClient.DoWalkingAsDodo(false);
                            }
                        }

                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Enables the kill button after a task is complete if and only if this player has completed up to a set amount.
    /// </summary>
    public void ReactivateKillButton(bool enable)
    {
        // The button stays hidden while any reveal tasks remain.
        if (TasksUntilReveal > 0)
            return;

        killButton.gameObject.SetActive(enable);

        if (enable)
            killButton.Activate();
    }

    /// <inheritdoc cref="PlayableEntity.OnDeath"/>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);

        // killButton is null on clients other than the Dodo target.
        if (killButton != null)
            killButton.gameObject.SetActive(false);
        // Zeroing the field directly bypasses the setter, so it cannot add the find task.
        tasksUntilReveal = 0;

        if (!Equals(ClientManager.LocalRealPlayer, ClientManager.Instance.LocalDodoTarget))
            return;

        var soloTasks = ClientManager.LocalRealPlayer.GetCustomRoleTasks();
        soloTasks.ForEach(x =>
        {
            foreach (var ping in IngameUIManager.Instance.TaskArrows.TaskMarkers
                         .Where(ping => ping.Task2 == x).ToList())
                ping.Remove(true);
        });
    }

    #endregion

    /// <inheritdoc cref="PlayableEntity.OnDestroy"/>
    public override void OnDestroy()
    {
        IngameUIManager.Instance.TaskArrows.EnableOutline();
        IngameUIManager.Instance.TaskArrows.ResizeLength(EPingSize.Normal);

        base.OnDestroy();
    }

    /// <summary>
    /// Runs when the kill button for the player is pressed. Try and set the kill target to the position of the player closest to the mouse position. If successful, call DoKillTarget() see Entity.cs!
    /// </summary>
    private void OnKillClick()
    {
        // A missing target or a failed SetKillTarget uses no cooldown.
        if (KillTarget == null || !SetKillTarget()) return;
        killButton.ActivateCooldown();
        DoKillTarget();
    }

    /// <summary>
    /// Sends a fake investigation of a random living player when the local player is dead.
    /// </summary>
    public void RevealTarget()
    {
        if (!ClientManager.LocalRealPlayer.IsDead)
            return;

        var usableTargets = ClientManager.Instance.OtherClients.Where(x => x.IsAlive());
        // GetRandomElement gets an empty sequence if no other client is alive.
        var target = usableTargets.GetRandomElement();

        ClientManager.Instance.LocalClient.DoInvestigateFake(target.ClientIdHash);
    }

    /// <summary>
    /// Update the appearance of the duelling dodo territory based on if the current player has completed enough tasks.
    /// </summary>
    private void UpdateButton()
    {
        // Above half the threshold, the arrows are shown normally; at or below half they take the
        // sabotage-adjusted outline colour.
        if ((float)TasksUntilReveal / DataManager.Settings.Gameplay.GetAllRoleSettings()[4].GetSettingByName(GameSetting.DuelingDodo_RevealThreshold).GetValueAsFloat() > 0.5f)
        {
            IngameUIManager.Instance.TaskArrows.EnableOutline();
            IngameUIManager.Instance.TaskArrows.ResizeLength(EPingSize.Normal);

            return;
        }

        SetOutlineColor(ColorManager.CurrentSabotageColorOverride(ColorManager.AngelOutlineColor));
    }

    /// <summary>
    /// Function to filter targets via PlayerManager. Players allowed to kill are identified here.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        if (target == this)
            return false;

        var usedKillTargets = ClientManager.Instance.UsedDodoKillTargets;
        if (usedKillTargets == null)
            return false;

        if (usedKillTargets.Contains(target) || target.GetComponent<Ghost>() != null ||
            target.IsDead)
            return false;

        // A body is a valid target only if no collectable has its name tag in its current system;
        // players who are not bodies pass as long as the earlier checks did.
        return !(target is FemaleBody || target.GetComponent<MaleBody>() != null) || CollectableManager.Instance.AllCollectables.FirstOrDefault(x => x.Nametag == target.PlayerName && x.Location == target.CurrentSystem) == null;
    }

    /// <summary>
    /// Get the kill button for the player.
    /// </summary>
    public UIButton GetKillButton() => killButton;
}
