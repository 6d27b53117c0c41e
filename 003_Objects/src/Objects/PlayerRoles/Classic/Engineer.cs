/*
 * Goose-based role whose tasks are cleared and whose camera zooms out while it sits in a vent over
 * a "Long" layer collider. Start stores half the intro cutscene length, truncated to an int, under
 * "game_engineer_startsec" before base.Start runs. It then clears tasks at once and again after
 * 0.1 s and 0.2 s. Update records the current camera size and applies the zoom once, guarded by
 * ventInteractableSet; OnEnterVent restores the recorded size and clears the flag. Sabotage by the
 * local player, death and destroy all call DisableVentInteractables.
 */
using System.Linq;
using Data;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Managers;
using Managers.PlayerManagers;
using Managers.SettingsManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.Engineer)]
public partial class Engineer : Goose
{
    private float stockViewDist;
    public const float VENT_ORTHOGRAPHIC_SIZE = 5.5f;
    private bool ventInteractableSet;

    public override string Name => RoleType.Engineer.LocalizedRoleName();
    public override string SpotlightText => RoleType.Engineer.LocalizedRoleDescription();
    /// <summary>
    /// The count is half of IntroCutscene, truncated, so 15 gives 7.
    /// </summary>
    public override string OverrideNameText => string.Format(RoleType.Engineer.LocalizedRoleNameOverride(), (int)(DataManager.Settings.Gameplay.IntroCutscene / 2f));
    public override string OverrideSpotlightText => string.Format(RoleType.Engineer.LocalizedRoleDescriptionOverride(), (int)(DataManager.Settings.Gameplay.IntroCutscene / 2f));
    protected override bool CanVent => false;
    protected override int VentCooldown => 0;
    protected override Transform VentAnchor => Vents.Find("AnchorEngineer");

    public override int Difficulty => 0;

    /// <inheritdoc cref="PlayableEntity.Start"/>
    public override void Start()
    {
        // Written before base.Start runs.
        base["game_engineer_startsec"] = (int)(DataManager.Settings.Gameplay.IntroCutscene / 2f);

        base.Start();

        tasks.Clear();
        ClearTasksDelayed(0.1f);
        ClearTasksDelayed(0.2f);
    }

    /// <inheritdoc cref="ClassicRole.OnStartRound"/>
    public override void OnStartRound()
    {
        base.OnStartRound();
    }

    #region Actions

    /// <inheritdoc cref="PlayableEntity.OnDestroy"/>
    public override void OnDestroy()
    {
        DisableVentInteractables();
        GameTimerManager.Instance.DoTaskNow(ETaskType.FinishShipTasks.ToString());

        base.OnDestroy();
    }

    /// <summary>
    /// Increases the view range while inside a vent.
    /// </summary>
    public override void Update()
    {
        base.Update();

        // Looks for a collider on the "Long" layer at the player's position.
        var dist = Physics2D.OverlapPoint(transform.position, 1 << LayerMask.NameToLayer("Long"));
        // The zoom applies only over such a collider, inside a vent, and when it is not already
        // applied. It therefore runs once until OnEnterVent resets the flag.
        if (dist == null || !InVent || ventInteractableSet)
            return;

        ventInteractableSet = true;
        // Saves the size before zooming so OnEnterVent can restore it.
        stockViewDist = Camera.main.orthographicSize;
        IngameCameraManager.Instance.MiniMap.SetViewSize(new Vector2(6f, 6f));
        // Zooms to 5.5, the same value as VENT_ORTHOGRAPHIC_SIZE.
        IngameCameraManager.Instance.SmoothZoomCamera(5.5f);
    }

    /// <inheritdoc cref="PlayableEntity.OnEnterVent"/>
    public override void OnEnterVent(VentHandler vent, bool setCooldown = true)
    {
        base.OnEnterVent(vent, setCooldown);

        // stockViewDist holds the camera size recorded just before the long-vent zoom was applied.
        if (!ventInteractableSet)
            return;

        ventInteractableSet = false;
        IngameCameraManager.Instance.MiniMap.SetViewSize(new Vector2(6f, 6f));
        IngameCameraManager.Instance.SmoothZoomCamera(stockViewDist);
    }

    /// <inheritdoc cref="PlayableEntity.OnExitVent"/>
    public override void OnExitVent(VentHandler vent, bool setCooldown = true)
    {
        base.OnExitVent(vent, setCooldown);
    }

    /// <inheritdoc cref="PlayableEntity.OnSabotage"/>
    public override void OnSabotage(string sabotageId, Vector3 sabotagePosition)
    {
        base.OnSabotage(sabotageId, sabotagePosition);

        // Only the local player's own role drops its outlines and vent interactables.
        if (ClientManager.LocalRealPlayer == this)
        {
            gameObject.RemoveOutlinePriority(EGlowPriority.Task);
            RemovePriorityOutline(EGlowPriority.Vent);
            RemovePriorityOutline(EGlowPriority.Player);
            RemovePriorityOutline(EGlowPriority.Sabotage);

            DisableVentInteractables();
            // Removes the first vent-interactable task, if there is one, after the interactables
            // are disabled.
            tasks.SafeRemove(tasks.FirstOrDefault(x => x.Type == TaskType.VentInteractable));
        }
    }

    /// <inheritdoc cref="PlayableEntity.OnDeath"/>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        
        DisableVentInteractables();
    }
    #endregion
}
