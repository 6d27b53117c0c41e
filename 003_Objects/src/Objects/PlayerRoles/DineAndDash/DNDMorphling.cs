using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash;

[Preserve]
[RegisterRole(RoleType.DNDMorphling)]
public class DNDMorphling : DNDDuck
{
    private UICooldownButton button;
    private MorphButtonState morphButtonState;
    /// <summary>
    /// The player whose appearance a later morph takes; null until a sample is made.
    /// </summary>
    public PlayableEntity sampledPlayer;
    private int sampleCooldown;
    private int morphCooldown;

    public override void Start()
    {
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Takes replicated values as strings in a params array, which may be empty.
    /// </summary>
    public override void OnReplication(params string[] replicationData)
    {
    }

    private void OnMorph()
    {
    }

    private void OnMorphReady()
    {
    }

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
    }
}
