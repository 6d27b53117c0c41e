/*
 * Extends the duck role with a shot counter that is raised when the role starts and again at each
 * round start, where the per-round shot flag is also cleared, and reacts to replicated messages
 * tagged with the counter method's name.
 */
using Managers;
using Managers.PlayerManagers;
using Photon.Pun;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.Assassin)]
public partial class Assassin : Duck
{
    public int shotsRemaining;
    public bool hasShotThisRound;
    
    public override string Name => "assassinName".Translate();
    public override string SpotlightText => "assassinSpotlight".Translate();
    public override bool HasSpotlightOverride => false;
    
    public override int Difficulty => 2;
    
    public override void Start() => IncrementShotCount();
    
    public override void OnStartRound()
    {
        IncrementShotCount();
        hasShotThisRound = false;
    }
    
    public override void OnReplication(params string[] replicationData)
    {
        // Null or empty data is ignored, and only the first entry is read, as a tag.
        if (replicationData == null || replicationData.Length <= 0) return;
        
        switch (replicationData[0])
        {
            case nameof(IncrementShotCount):
            {
                AudioManager.Instance.PlaySFX(ESoundSFXType.Shoot);
                
                // A live player hears a second sound, and a buffered kill RPC is sent for this
                // same player with the role name; a dead player only gets the first shot sound.
                if (!PlayerControl.IsDead())
                {
                    AudioManager.Instance.PlaySFX(ESoundSFXType.AssassinShoot);
                    PlayerControl.photonView.RPC(nameof(PlayerControl.RPCKillPlayerWithoutReport), RpcTarget.AllBuffered, Name);
                    return;
                }

                break;
            }
        }
        
    }
}
