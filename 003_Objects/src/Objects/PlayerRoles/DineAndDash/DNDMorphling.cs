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

    /// <summary>Seconds the button cools down after a sample, and the seconds a morph lasts (then it cools down as long).</summary>
    public const int SampleCooldown = 10;
    public const int MorphDuration = 30;

    public override void Start()
    {
        base.Start();

        // The sample/morph button exists only on the owner's client.
        if (!photonView.IsMine) return;

        sampleCooldown = SampleCooldown;
        morphCooldown = MorphDuration;
        morphButtonState = MorphButtonState.Sample;
        button = UICooldownButtonHandler.CreateUICooldownButton(this, sampleCooldown, ESprite.Custom, OnMorph, 1, 0, "Sample");
        button.OnTimerReady(true);
    }

    /// <summary>The morph ends once its time runs out; the button samples again once it has cooled down.</summary>
    public override void Update()
    {
        base.Update();
        if (button == null || !button.IsReady) return;
        if (morphButtonState == MorphButtonState.Morphed) OnMorphReady();
        else if (morphButtonState == MorphButtonState.CoolingDown)
        {
            morphButtonState = MorphButtonState.Sample;
            button.SetText("Sample");
        }
    }

    /// <summary>
    /// Takes replicated values as strings in a params array, which may be empty.
    /// </summary>
    public override void OnReplication(params string[] replicationData)
    {
        base.OnReplication(replicationData);
        // The morphling's look on every client: (OnMorph, its player id, the sampled player's id; empty for its own).
        if (replicationData.Length < 3 || replicationData[0] != nameof(OnMorph) || replicationData[1] != PlayerId || Owner == null) return;
        PlayableEntity.TryGetEntity(replicationData[2], out PlayableEntity sampled);
        Owner.ChangeMorph(sampled != null ? sampled.PlayerRole : null, false);
    }

    /// <summary>The button samples the player in reach, then morphs into the sample (once ready).</summary>
    private void OnMorph()
    {
        if (!button.IsReady || Owner == null || !Owner.IsAlive) return;
        switch (morphButtonState)
        {
            case MorphButtonState.Sample:
                PlayableEntity target = Owner.PlayerGameComponent.PlayerInteraction.Target;
                if (target == null) return;
                sampledPlayer = target;
                morphButtonState = MorphButtonState.Morph;
                button.SetText("Morph");
                button.SetCooldown(sampleCooldown, true);
                break;
            case MorphButtonState.Morph:
                if (sampledPlayer == null) return;
                Managers.PlayerManager.Instance.Broadcast(nameof(OnMorph), PlayerId, sampledPlayer.UserID);
                morphButtonState = MorphButtonState.Morphed;
                button.SetCooldown(morphCooldown, true);
                break;
        }
    }

    /// <summary>The morph ends: the morphling looks as itself, and the button cools down before the next sample.</summary>
    private void OnMorphReady()
    {
        Managers.PlayerManager.Instance.Broadcast(nameof(OnMorph), PlayerId, string.Empty);
        sampledPlayer = null;
        morphButtonState = MorphButtonState.CoolingDown;
        if (button) button.SetCooldown(sampleCooldown, true);
    }

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        if (morphButtonState == MorphButtonState.Morphed) OnMorphReady();
        if (button) button.gameObject.SetActive(false);
    }
}
