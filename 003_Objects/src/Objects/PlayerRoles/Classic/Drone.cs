/*
 * Turns a Duck into a drone that can transform on a cooldown. Start wires the transform button to
 * OnTransformClick and registers OnTransformEvent for the transform response. It also subscribes
 * RoomChange to OnRoomChanged before calling OnReady, so the current room is published once at
 * start and again each time the transform button becomes ready. OnTransformClick picks a delay
 * from how many other clients are drones, records whether the core console sits in the reactor
 * system, and sends the transformation request. The response resets cosmetics and restarts the
 * sabotage button.
 */
using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers;
using Managers;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Managers.MapManagers;
using Managers.PlayerManagers;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.Drone)]
public class Drone : Duck
{
    private UICooldownButton transformButton;

    public override string Name => RoleType.Drone.LocalizedRoleName();
    public override string SpotlightText => RoleType.Drone.LocalizedRoleDescription();
    public override bool HasSpotlightOverride => false;
    public override int Difficulty => 0;

    #region Set-up

    /// <inheritdoc cref="PlayableEntity.Start"/>
    public override void Start()
    {
        base.Start();

        // Clears the sabotage timer indicator text whenever the inherited sabotage button becomes
        // ready.
        sabotageButton.AddReadyAction(() => IngameUIManager.Instance.TimerIndicators.SetText(UIBarIndicatorType.Sabotage, string.Empty));

        // The cooldown value comes from a shared float table entry.
        transformButton = UICooldownButtonHandler.CreateUICooldownButton(this, GameArrays.FLOAT_ARRAY[40], ESprite.Vent, OnTransformClick, 0, 14, LocalizationHandler.Localize("dro_transform", "Transform"));
        EventManager<ClientActionEvents>.RegisterEvent(ClientActionEvents.DroneTransformResp.ToString(), OnTransformEvent);
        transformButton.AddReadyAction(OnReady);
        OnRoomChanged += RoomChange;
        // Called after the subscription above, so the first room name reaches RoomChange.
        OnReady();
    }

    /// <inheritdoc cref="ClassicRole.OnStartRound"/>
    public override void OnStartRound()
    {
        base.OnStartRound();
        
        transformButton.Activate();
        transformButton.Restart(true);
    }
    
    private void OnReady()
    {
        // Passes null when the position is not inside any system.
        OnRoomChanged?.Invoke(ShipStatus.Instance.GetCurrentSystem(transform.position)?.SystemName);
    }

    #endregion

    #region Actions

    /// <inheritdoc cref="PlayableEntity.OnDeath"/>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);

        transformButton.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Triggers an event that the drone client on all other clients is listening for. This tells all other clients to replicate the aesthetic turning on and the abilities they have by becoming a drone.
    /// </summary>
    private void OnTransformClick()
    {
        TimeSpan timeSpan;
        // Only other clients are counted, so the local drone is not included.
        int roleCount = ClientManager.Instance.OtherClients.Count((ClientManager.PlayerReference reference) => reference.CurrentRole == RoleType.Drone);
        // Delay tiers: with 0 or 1 other drones, two furniture parts are added and there is no
        // delay. With exactly 2, one part is added and the delay is half of
        // ConstructionTime.Seconds, so 30 gives 15 s. With 3 or more, no part is added and the
        // delay is 10 s.
        if (roleCount < 2)
        {
            ProductionManager.AddPartToShip(ProductionManager.EProductionPartType.Furniture, 2);
            timeSpan = TimeSpan.Zero;
        }
        else if (roleCount < 3)
        {
            ProductionManager.AddPartToShip(ProductionManager.EProductionPartType.Furniture, 1);
            timeSpan = TimeSpan.FromSeconds(ProductionManager.ConstructionTime.Seconds / 2f);
        }
        else
        {
            timeSpan = TimeSpan.FromSeconds(10f);
        }
        transformButton.Deactivate();
        transformButton.Restart(true, timeSpan);

        Hashtable hashtable = new Hashtable();
        // Mira HQ uses its own core-online sabotage console id; every other map uses the Skeld id.
        string sabotageId = MapOptions.GetMapEnum() == EMap.MiraHQ
                     ? SabotageTaskHandler2.SABOTAGE_ID_CORE_ONLINE_MIRA
                     : SabotageTaskHandler2.SABOTAGE_ID_CORE_ONLINE_SKELD;
        Transform sabotageTransform = ShipStatus.Instance.SabotageConsolesHandler.GetConsole(sabotageId).transform;
        string systemName = ShipStatus.Instance.GetSystem(sabotageTransform.position)?.SystemName;
        
        // True when the system holding that console has the same name as the reactor system object
        // found in the scene.
        hashtable.AddOrSet(PlayerManager.ENTERED_CORE, systemName == Object.FindObjectOfType<ReactorSYSObject>().SystemName.ToString());
        
        SetPropertyInProxy(hashtable);
        
        // The delay is sent as whole milliseconds, so 15 s becomes 15000.
        ClientManager.Instance.LocalClient.DoDroneTransformation(true, (int)timeSpan.TotalMilliseconds);
    }

    /// <summary>
    /// Enables/disables the abilities and cosmetics of the drone that's listening for this event.
    /// </summary>
    public void OnTransformEvent()
    {
        Entity.ResetCosmetics().HideNameText();
        // The handler removes itself, so it runs once per registration.
        EventManager<ClientActionEvents>.UnregisterEvent(ClientActionEvents.DroneTransformResp.ToString(), OnTransformEvent);
        sabotageButton.Restart(true);
    }

    /// <summary>
    /// Tells the task handler the current system of for drone vision they should use to calculate their new position in new systems.
    /// </summary>
    private void RoomChange(string roomName)
    {
        EventManager<TaskHandler2.TaskEvents>.TriggerEvent(TaskHandler2.TaskEvents.DroneVisionInitalize.ToString(), roomName);
    }
    #endregion

    /// <inheritdoc cref="PlayableEntity.OnDestroy"/>
    public override void OnDestroy()
    {
        EventManager<ClientActionEvents>.UnregisterEvent(ClientActionEvents.DroneTransformResp.ToString(), OnTransformEvent);
        // Unsubscribes so the room event no longer calls into this destroyed role.
        OnRoomChanged -= RoomChange;
        base.OnDestroy();
    }
}
