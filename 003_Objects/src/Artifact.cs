/*
 * Runs a pickup trigger on a map artifact. When a trigger collider with an AIEntity touches it,
 * the artifact uses its position index and the collider's corruption tag to choose between
 * clearing corruption and a plain pickup. Either way it plays a sound and hides itself. Position
 * index -1 aborts the trigger, -2 marks a corrupting artifact, and ranges from 0 to 89 pick the
 * map sound set. Other code shows or hides it through Show, Hide and ToggleArtifactCollider, and
 * reads back its index and visibility.
 */
using Managers.GameManagers;
using System;
using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

public partial class Artifact : MonoBehaviour
{
    [Separator("Refs")]
    [SerializeField] private Collider2D artifactCollider;
    [SerializeField] private GameObject artifactVisualObject;

    [Separator("Data")]
    [SerializeField] private int  positionIndex;
    [SerializeField] private bool isDynamic;
    /// <summary>
    /// Written through InLobby; lets the corruption branch run even when this is not the owner
    /// client.
    /// </summary>
    [SerializeField] private bool inLobby;

    [Separator("Sound")]
    [SerializeField] private AudioSource     soundSource;
    [SerializeField] private AnimationCurve  pickupPitchAccordingToCorruptionCurve; // Curve that increases pitch level if player on corrupted tiles, so player is better aware he is corrupted (ex: in Garden)
    [SerializeField] private AudioClip[]     pickupSfxList;
    [SerializeField] private AudioClip[]     pickupWasteSfxList;
    [SerializeField] private AudioClip[]     corruptByArtifactSfxList;
    
    public bool IsDynamic => isDynamic;
    public bool InLobby { set => inLobby = value; }

    private void OnTriggerEnter2D( Collider2D other )
    {
        // The trigger is ignored in MathMatch mode, for null or non-trigger colliders, and for
        // objects without an AIEntity. It is also ignored for entities whose controller type is
        // anything other than NONE, and for first person entities with the pet shield active.
        if (   GameManager.GameMode == EGameMode.MathMatch
            || other == null
            || !other.isTrigger
            || !other.gameObject.TryGetComponent<AIEntity>(out AIEntity npc)
            || !npc.GetControllerType.Equals( EAIEntityType.NONE )
            || ( npc is FirstPersonEntity fpe && fpe.IsPetShieldActive )
            )
        {
            return;
        }

        if ( this.positionIndex == -1 )
        {
            return; // Sometimes artifacts do not have a position index and crash on errors. -1 is a default value.
        }

        // Corruption comes either from the artifact itself (index -2) or from a Corrupted tag on
        // the collider. For example, index 40 touched by an untagged collider is not corrupted and
        // falls through to the plain pickup branch.
        bool isCorrupted =
            this.positionIndex == -2
            || other.HasTag( NetworkTag.Corrupted );

        // The corruption branch runs only on the owner client or in the lobby. A corrupted touch
        // anywhere else matches neither branch and leaves the artifact as it is.
        if ( ( NetworkUtils.IsOnOwnerClient() || inLobby ) && isCorrupted
           )
        {
            // Only the -2 artifact sets initCorena, and only while corePosFlag is still -1.
            if ( FlagsManager.Instance.corePosFlag == -1 && positionIndex == -2 )
            {
                FlagsManager.Instance.initCorena = true;
            }

            // Remove local corruption
            if ( other.CompareTag( NetworkTag.Player ) )
            {
                // A player loses corruption only on the client that owns that player's object, and
                // only in the listed modes. Other modes keep the tags but still play the sound and
                // hide the artifact.
                if ( NetworkUtils.IsOnOwnerClient( other.gameObject ) )
                {
                    if (   GameManager.GameMode == EGameMode.Garden
                        || GameManager.GameMode == EGameMode.Laboratory
                        || GameManager.GameMode == EGameMode.Expert
                        || GameManager.GameMode == EGameMode.Bloodhaven
                        || GameManager.GameMode == EGameMode.TutorialHunt
                        )
                    {
                        other.RemoveTag( NetworkTag.Corrupted );

                        if ( other.HasTag( NetworkTag.ArtifactEffect ) )
                        {
                            other.RemoveTag( NetworkTag.ArtifactEffect );
                        }
                    }
                }
            }
            else if ( other.CompareTag( NetworkTag.NPC ) )
            {
                // #StatsUnit #Corruption // Stat Corrupt for AI
                if ( positionIndex != -2 )
                {
                    // The Corrupt stat is recorded for NPC touches except when the artifact itself
                    // is the -2 corrupting one.
                    Extensions.UpdateStatServerRpc( EStats.Corrupt ); // Call from itself
                }

                if ( other.HasTag( NetworkTag.Corrupted ) )
                {
                    other.RemoveTag( NetworkTag.Corrupted );
                }

                if ( other.HasTag( NetworkTag.ArtifactEffect ) )
                {
                    other.RemoveTag( NetworkTag.ArtifactEffect );
                }
            }

            PlaySound();

            // Disabling the collider and the visual stops this artifact from firing again until it
            // is shown.
            ToggleArtifactCollider(false);
        }
        else if ( !isCorrupted )
        {
            PlayPickupSound();
            
            ToggleArtifactCollider(false);
        }
    }

    /// <summary>
    /// Leaving the trigger disables only the collider; unlike Hide, the visual stays as it is.
    /// </summary>
    private void OnTriggerExit2D( Collider2D other ) { this.artifactCollider.enabled = false; }

    public int GetPositionIndex() { return this.positionIndex; }

    public Collider2D GetCollider() { return artifactCollider; }

    /// <summary>
    /// Uses the separate visual object when one is assigned, otherwise the artifact's own
    /// GameObject. activeInHierarchy is false whenever any parent is inactive.
    /// </summary>
    public bool IsVisible()
    {
        if ( artifactVisualObject != null )
        {
            return artifactVisualObject.activeInHierarchy;
        }
        else
        {
            return gameObject.activeInHierarchy;
        }
    }
    
    public void SetPositionIndex( int _positionIndex ) { positionIndex = _positionIndex; }

    // Used by broom + miniGames which prevents player to use items when in wand area locked zone
    public void ToggleArtifactCollider( bool _active )
    {
        // Each reference is optional and is toggled only when assigned; Show and Hide are just
        // this call with true and false.
        if ( artifactCollider != null )
        {
            artifactCollider.enabled = _active;
        }

        if ( artifactVisualObject != null )
        {
            artifactVisualObject.SetActive( _active );
        }
    }
    
    public void Show()
    {
        ToggleArtifactCollider(true);
    }
    
    public void Hide()
    {
        ToggleArtifactCollider(false);
    }

    #region Pickup sound

    /// <summary>
    /// Bounds are checked in ascending order, so each one caps a range that starts after the
    /// previous bound. For example, 40 fails &lt;=23 and &lt;=37, passes &lt;=46 and plays the
    /// garden spin. Indexes above 89 play nothing.
    /// </summary>
    private void PlaySound()
    {
        // Matches negative indexes other than -2; -1 never reaches here from the trigger because
        // the trigger returns early for it.
        if      ( this.positionIndex <= -1 && this.positionIndex != -2 )
        {
            Sound.Play( "pickup_spin_low" );
        }
        else if ( this.positionIndex == -2 )
        {
            // The pitch is set on the shared source and stays at this value for later clips until
            // something else sets it.
            this.soundSource.pitch = pickupPitchAccordingToCorruptionCurve.Evaluate(CorruptionManager.GetCorruption());
            soundSource.PlayOneShot(corruptByArtifactSfxList.GetRandomValue(), 0.6f);
        }
        else if ( this.positionIndex <= 23 ) { Sound.Play( "artifact_spin_class" ); }
        else if ( this.positionIndex <= 37 ) { Sound.Play( "artifact_spin_expert" ); }
        else if ( this.positionIndex <= 46 ) { Sound.Play( "artifact_spin_garden" ); }
        else if ( this.positionIndex <= 50 ) { Sound.Play( "artifact_spin_lab" ); }
        else if ( this.positionIndex <= 58 ) { Sound.Play( "artifact_spin_waste" ); }
        else if ( this.positionIndex <= 64 ) { Sound.Play( "artifact_spin_airship" ); }
        else if ( this.positionIndex <= 68 ) { Sound.Play( "artifact_spin_submarine" ); }
        else if ( this.positionIndex <= 74 ) { Sound.Play( "artifact_spin_mrboogaman" ); }
        else if ( this.positionIndex <= 81 ) { Sound.Play( "artifact_spin_queenant" ); }
        else if ( this.positionIndex <= 89 ) { Sound.Play( "artifact_spin_cruise" ); }
    }

    /// <summary>
    /// We need to play different sound when picking up an artifact on the waste
    /// </summary>
    private void PlayPickupSound()
    {
        // Indexes 52 to 58 use the waste clips and 0 to 51 and 59 to 89 use the general list. Any
        // other index, negatives included, plays nothing.
        if ( positionIndex >= 52 && positionIndex < 59 ) // waste artifacts
        {
            PlayPickupWasteSound();
        }
        else if ( positionIndex >= 0 && positionIndex < 52 || positionIndex >= 59 && positionIndex < 90 ) // Other artifacts, sound is the same
        {
            PlayPickupCorruptSound();
        }
    }

    // Play sound if no corruption on it
    // Else, play sound when corrupted
    private void PlayPickupWasteSound()
    {
        // Both branches pick a random waste clip and restart the source with it, cutting off
        // whatever was playing. Above PreCorrupt, the pitch is first set from the curve for the
        // current corruption.
        if ( CorruptionManager.GetCorruption() <= CorruptionManager.PreCorrupt )
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Length - 1 can
            // be picked.
            var randomClip = pickupWasteSfxList[ UnityEngine.Random.Range( 0, pickupWasteSfxList.Length ) ];
            soundSource.Stop();
            soundSource.clip = randomClip;
            soundSource.Play();
        }
        else
        {
            // play sound with pitch according to corruption
            soundSource.pitch = pickupPitchAccordingToCorruptionCurve.Evaluate(CorruptionManager.GetCorruption());
            var        randomClip = pickupWasteSfxList[ UnityEngine.Random.Range( 0, pickupWasteSfxList.Length ) ];
            soundSource.Stop();
            soundSource.clip = randomClip;
            soundSource.Play();
        }
    }

    /// <summary>
    /// PlayOneShot at 0.6 volume lets clips overlap, unlike the waste variant, which stops the
    /// source first.
    /// </summary>
    private void PlayPickupCorruptSound()
    {
        if      ( CorruptionManager.GetCorruption() <= CorruptionManager.PreCorrupt ) { soundSource.PlayOneShot(pickupSfxList.GetRandomValue(), 0.6f); }
        else
        {
            // play sound with pitch according to corruption
            soundSource.pitch = pickupPitchAccordingToCorruptionCurve.Evaluate(CorruptionManager.GetCorruption());
            soundSource.PlayOneShot(pickupSfxList.GetRandomValue(), 0.6f);
        }
    }

    #endregion
}
