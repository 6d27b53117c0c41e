/*
 * Shows a teleport effect and plays a sound when the basement teleporter is used. During a running
 * in-game round it computes a spawn point near the relevant entity: the assigned target in Hunt
 * modes, the assigned entity in Harvest. It then asks the server to create the effect there.
 * Otherwise it creates the effect locally at the fixed teleporter position. In both cases it sends
 * the teleport event and restarts the teleport clip, and CreateEffectAnim is the shared step that
 * instantiates the prefab and starts its animation.
 */
using Managers.GameManagers;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Assets.CoreScripts;
using UnityEngine;

public class BasementTeleportHandler : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the handler that woke most recently is the one reachable through this
    /// field.
    /// </summary>
    public static BasementTeleportHandler Instance;

    [SerializeField] private GameObject    effectAnimPrefab;
    [SerializeField] private Transform     effectContainer;
    [SerializeField] private Vector2       teleporterPosition;
    
    [SerializeField] private AudioSource      audioSource;
    [SerializeField] private AudioClip        teleportClip;

    private void Awake() { Instance = this; }

    public void UseTeleporter()
    {
        if ( GameManager.IsGameState( GameManager.GameState.InGame ) && AIDirector.Instance.IsGameRunning )
        {
            AIDirector.EntityRegister    entity   = AIDirector.GetAssignedAI();
            AIDirector.EntityRegister    killer   = AIDirector.GetAssignedTargetAI();
            FirstPersonEntity            controller;
            // Falls back to the configured teleporter position when no AI is assigned. Otherwise
            // the assigned entity's position also drives the horizontal offset below.
            Vector2                      spawnPos = entity == null ? teleporterPosition : entity.Position;

            switch ( GameManager.GameMode )
            {
                case EGameMode.Hunt:
                case EGameMode.TutorialHunt:
                    if ( killer != null )
                    {
                        // Get target position
                        controller = killer.Controller as FirstPersonEntity;
                        float speed = controller == null ? .1f : controller.Speed;
                        Vector2 basePos = controller == null ? (Vector2) killer.Position : controller.Position;

                        // The x offset lerps from -0.25 to 0.25 by spawnPos.x relative to the
                        // bounce wall, and the y offset lerps from 0.1 to -0.1 by speed over
                        // 0.175. Mathf.Lerp clamps both factors. Example: with no controller,
                        // speed is 0.1, so t is 0.571 and the y offset is about -0.014.
                        spawnPos = basePos +
                                   new Vector2( Mathf.Lerp( -.25f,
                                                            .25f,
                                                            spawnPos.x                        / BoardManager.BounceWallPosition.x ),
                                                Mathf.Lerp( .1f,
                                                            -.1f,
                                                            Mathf.Clamp01( speed / .175f ) ) );

                        // Get target state
                        if ( controller != null && controller.GetSpriteDirection != ESpriteDirection.Off )
                        {
                            // When the controller has a sprite direction, x is pulled between the
                            // controller's own x and the offset point. At speed 0 it sits on the
                            // controller; at 0.175 or more it keeps the full offset.
                            spawnPos.x = Mathf.Lerp( controller.Position.x,
                                                     spawnPos.x,
                                                     Mathf.Clamp01( speed / .175f ) );
                        }
                    }

                    break;
                // Same placement as Hunt, but centred on the assigned entity itself rather than on
                // its target.
                case EGameMode.Harvest:
                    if ( entity != null )
                    {
                        // Get target position
                        controller = entity.Controller as FirstPersonEntity;
                        float speed = controller == null ? .1f : controller.Speed;

                        spawnPos = ( controller == null ? (Vector2) entity.Position : controller.Position ) +
                                   new Vector2( Mathf.Lerp( -.25f,
                                                            .25f,
                                                            spawnPos.x                        / BoardManager.BounceWallPosition.x ),
                                                Mathf.Lerp( .1f,
                                                            -.1f,
                                                            Mathf.Clamp01( speed / .175f ) ) );

                        // Get target state
                        if ( controller != null && controller.GetSpriteDirection != ESpriteDirection.Off )
                        {
                            spawnPos.x = Mathf.Lerp( controller.Position.x,
                                                     spawnPos.x,
                                                     Mathf.Clamp01( speed / .175f ) );
                        }
                    }

                    break;
            }

            // The server effect is requested only when a prefab is set. Modes other than Hunt,
            // TutorialHunt and Harvest use the unmodified spawn position.
            if ( effectAnimPrefab != null )
            {
                NetworkManager.Instance.CreateEffectAnimServerRpc( spawnPos, false );
            }
        }
        else
        {
            // Outside a running game, the effect is created directly on this client at the
            // teleporter position.
            CreateEffectAnim( teleporterPosition );
        }

        // Sent from both branches, after the effect has been requested or created.
        ClientSend.UseTeleportEvent();

        // Stopping first makes the clip restart from the beginning on repeated use.
        audioSource.Stop();
        audioSource.clip = teleportClip;
        audioSource.Play();
    }

    /// <summary>
    /// Called from NetworkManager.CreateEffectAnimClientRpc to avoid setting this reference semi globally.
    /// </summary>
    public void CreateEffectAnim( Vector2 position )
    {
        // Created under effectContainer with no rotation. The prefab must carry an EffectAnimator,
        // because the next two lines use it directly.
        GameObject tempGob =
            NetworkManager.SyncInstantiate( effectAnimPrefab, effectContainer, position, Quaternion.identity );

        EffectAnimator tempEffectAnimator = tempGob.GetComponent<EffectAnimator>();
        tempEffectAnimator.StartEffectAnim();
    }
}
