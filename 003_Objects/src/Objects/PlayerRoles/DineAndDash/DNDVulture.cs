/*
 * Sets up DNDVulture on its owner's client with a murder-style button that eats a nearby body and
 * counts each meal toward the win check, plus a listener for local task completions. The listener
 * is removed on death and on destruction, while the button is returned to the pool on destruction
 * only.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Managers;
using Managers.PlayerManagers;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash;

[Preserve]
[RegisterRole(RoleType.DNDVulture)]
public partial class DNDVulture : DineAndDashRole
{
    public override string Name => "dndVultureRoleName".Translate();
    public override string SpotlightText => "dndVultureSpotlightText".Translate();
    public override Color Color => ColorExtensions.RoleVultureRed;
    protected override bool CanVent => false;
    public override bool CanSeeInDark => false;
    public override bool TasksAreFake => false;
    public override bool CanHaveSpecialTasks => false;
    public override ESoundSFX IntroSound => ESoundSFX.VultureRole;
    
    private UICooldownButton eatButton;
    /// <summary>
    /// Compared against Vulture.BodiesToWin in DidWin.
    /// </summary>
    private int bodiesEaten = 0;
    
    public override string TeamName => "dndVultureTeamName".Translate();
    public override string EjectionText => "dndVultureEjectionText".Translate();
    public override Color WinColor => ColorExtensions.RoleVultureRed;
    public override string WinTeamName => "dndVultureWinTeam".Translate();
    
    public override void Start()
    {
        base.Start();
        
        if (!photonView.IsMine) return;
        
        TasksHandler.UpdateTaskCount();
        
        eatButton = HudHandler.Instance.CreateMurderButton(OnEat);

        EventManager.AddListener<LocalPlayerTaskCompletedEvent>(OnLocalPlayerTaskCompleted);
    }
    
    public override bool DidWin(RoleType winnerRole)
    {
        // Like the classic Vulture: it wins on its own once it has eaten its bodies.
        return winnerRole == RoleType.DNDVulture || bodiesEaten >= Vulture.BodiesToWin;
    }
    
    private void OnEat()
    {
        // The loop runs over a copy of the handler list, so handlers added or removed during the
        // consume RPCs do not disturb it.
        var bodySnapshot = new List<BodyHandler>(GameHandler.GetHandlers<BodyHandler>());
        
        // Destroyed and already consumed bodies are skipped, and the remaining bodies are tried in
        // handler order, not by distance.
        foreach (var body in bodySnapshot.Where(body => body && !body.IsConsumed()))
        {
            // A body is in reach only when strictly closer than 1 unit: for example, 0.8 passes
            // and 1.0 does not.
            if (body.actualPosition.Distance(PlayerControl.transform.position) >= 1f) continue;
            
            body.photonView.RPC(nameof(body.RPCConsumeBody), RpcTarget.All);
            eatButton.StartCooldown();
            UpdateBodiesEatenCount();
            
            // At most one body is eaten per press, and the cooldown and counter change only when
            // one is.
            break;
        }
    }

    public void UpdateBodiesEatenCount()
    {
        bodiesEaten++;
    }

    public int ReturnBodiesEatenCount()
    {
        return bodiesEaten;
    }

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        
        if (!photonView.IsMine) return;

        EventManager.RemoveListener<LocalPlayerTaskCompletedEvent>(OnLocalPlayerTaskCompleted);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        
        if (!photonView.IsMine) return;

        if (eatButton)
        {
            ActionButtonPool.Instance.ReleaseButton(eatButton);
        }
        
        EventManager.RemoveListener<LocalPlayerTaskCompletedEvent>(OnLocalPlayerTaskCompleted);
    }
}
