/*
 * Gives the duck a capacity button on the owning client. While a valid target is in range,
 * pressing it starts the cooldown and sends an RPC carrying the target's actor number. A
 * replicated message with the same tag marks that player by attaching a PreacherImpactHandler that
 * stores this preacher's view ID, after which the preacher's own client returns the button to the
 * pool. The button is reset each round and released on death or destruction.
 */
using UnityEngine;
using Handlers.GameHandlers;
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.Preacher)]
public partial class Preacher : Duck, ICorruptionRole
{
    public override string Name => "preacherName".Translate();
    public override string SpotlightText => "preacherSpotlight".Translate();
    public override bool HasSpotlightOverride => false;
    
    public override string EjectionText => "preacherEjectionText".Translate();
    
    public override int Difficulty => 2;
    
    public override Color Color => ColorExtensions.RoleRedLight;

    protected override bool CanVent => false;
    protected override bool CanUseSecretPassageways => false;
    
    /// <summary>
    /// Created only on the owner's client, so it stays null elsewhere, and each use checks it
    /// first.
    /// </summary>
    private UIButton capacityButton;
    private bool hasTarget;

    public override void Start()
    {
        base.Start();
        
        if (!photonView.IsMine) return;
        
        capacityButton = HudHandler.Instance.CreateCapacityButton(OnUseCapacity);
        
        StartCoroutine(CoUpdateActionButtonTarget<PlayableEntity>(UpdateHasTarget));
    }
    
    public override void OnStartRound()
    {
        base.OnStartRound();
        ResetCapacity();
    }
    
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        
        if (!photonView.IsMine) return;

        if (capacityButton)
        {
            ActionButtonPool.Instance.ReleaseButton(capacityButton);
        }
    }
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (!photonView.IsMine) return;

        if (capacityButton)
        {
            ActionButtonPool.Instance.ReleaseButton(capacityButton);
        }
    }
    
    public override void OnReplication(params string[] replicationData)
    {
        if (replicationData == null || replicationData.Length <= 0) return;
        
        if (replicationData[0] == nameof(OnUseCapacity))
        {
            // The second entry holds the target's identifier as text, which is parsed and then
            // looked up through PlayerManager.
            int playerId = int.Parse(replicationData[1]);
            
            var player = GameHandler.GetService<PlayerManager>().GetPlayer(RoleType.Preacher);
            var otherPlayer = GameHandler.GetService<PlayerManager>().GetPlayer(playerId);
            
            if (player != null && otherPlayer != null && capacityButton)
            {
                SetPlayerPreached(otherPlayer, true);
                
                // Only the client whose local player is the preacher found by role type gives the
                // button back.
                if (GameManager.Instance.IsLocalPlayer(player.photonView.ViewID))
                {
                    ActionButtonPool.Instance.ReleaseButton(capacityButton);
                }
            }
        }
    }
    
    private void OnUseCapacity()
    {
        // The press does nothing if there is no button or tracked target, or if the button is
        // unavailable, not ready or cooling down.
        if (!capacityButton || !hasTarget || !capacityButton.IsAvailable || !capacityButton.IsReady() || capacityButton.isOnCooldown) return;
        
        var bestTarget = capacityButton.GetTarget<PlayableEntity>();

        if (bestTarget != null)
        {
            capacityButton.StartCooldown();
            
            photonView.RPC(nameof(RPC_PerformCapacity), RpcTarget.AllViaServer, nameof(OnUseCapacity), bestTarget.photonView.OwnerActorNr);
        }
    }
    
    protected void ResetCapacity()
    {
        capacityButton?.ResetCooldown();
    }
    
    public void SetPlayerPreached(PlayableEntity player, bool isPreached)
    {
        // An existing handler is reused, so marking a player again only overwrites the stored
        // preacher ID.
        var handler = player.gameObject.AddComponentIfMissing<PreacherImpactHandler>();

        handler.preacherPlayerId = PlayerControl.photonView.ViewID;
    }

    public void OnArtifactCollected(int corruptionIncrease) {}
    public void OnBecomeCorrupted() {}
    public void OnCorruptSomeone(PlayableEntity otherPlayer) {}

    private bool UpdateHasTarget(PlayableEntity target)
    {
        // A target qualifies only if it exists, is not this role's own player and has not been
        // preached yet, which keeps anyone from being marked twice.
        hasTarget = target && target != PlayerControl && !target.GetComponent<PreacherImpactHandler>();
        return hasTarget;
    }
}
