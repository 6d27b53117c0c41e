/*
 * Drives the Bloodhaven and tutorial scene logic. It subscribes to GameManager lifecycle events in
 * Awake, unsubscribes in OnDestroy, and reacts per game mode when a game starts, a round starts,
 * the mode changes or the game ends. On the night switch it retags every player, drives the ghost
 * candles and despawns matching demon controllers; ReplicateBloodhavenGameState rebuilds the same
 * state from network data. CanSpawnDemon answers from a per-type cache refreshed at most once a
 * second. At Start it links tutorial demons to their assigned controllers.
 */
#region

using Managers.GameManagers;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;
using Handlers.GameHandlers;
using LevelManager = Managers.LevelManager;
using LocalClient = Managers.PlayerManagers.LocalClient;

#endregion

[SuppressMessage("ReSharper", "DelegateSubtraction")]
public class BloodhavenTaskHandler : Singleton<BloodhavenTaskHandler>
{
    /// <summary>
    /// Default delay argument for ToggleNightCosmetics; EnableSabotages passes the 3-second value
    /// instead.
    /// </summary>
    private const float NIGHT_COSMETICS_TOGGLE_TIME_SABOTAGE    = .0f;
    private const float NIGHT_COSMETICS_TOGGLE_TIME_DAY_CYCLE_CHANGE = 3f;

    [Header( "Sounds" )]
    [SerializeField] private AudioSource audioSource;
    public                   AudioClip   demonContactedSound;

    [Space( 5f )]
    [Header( "Day & Night Section" )]
    private        List<AssignedSpecialCosmetics> nightCosmetics;
    /// <summary>
    /// When true, ToggleNightCosmetics retags players at once, skipping the candle changes and
    /// demon despawns.
    /// </summary>
    private        bool                           forceCosmeticChange;

    [Space( 5f )]
    [Header( "Ghost Candles Section" )]
    [SerializeField] private int                   candleCooldown;
    [SerializeField] private GhostCandleUpdater  ghostCandles;

    [Space( 5f )]
    [Header( "Demon AI Section" )]
    [SerializeField] private int       demonCount;
    [SerializeField] private GameObject demonDespawnEffectPrefab;
    public                   Transform demonDespawnEffectParent;
    public                   Sprite    demonFrozenEffectSprite;

    [Space( 5f )]
    [Header( "Sabotage" )]
    [SerializeField] private GameObject miniMapPlayerDotPrefab;
    [SerializeField] private Transform  miniMapDotParent;

    [Space( 5f )]
    [Header( "Tutorial" )]
    [SerializeField] private SpriteRenderer demonLobbyHat;
    [SerializeField] private SpriteRenderer demonLobbyBody;
    [SerializeField] private Artifact       tutorialArtifact;

    /// <summary>
    /// Parsed to int in Start to look up the lobby demon's hat and body sprites in the unlockable
    /// database.
    /// </summary>
    private const string DEMON_LOBBY_HAT_ID  = "100081163";
    private const string DEMON_LOBBY_BODY_ID = "100081164";

    /// <summary>
    /// Guards GetCrowHuntCountdownLeft, which returns 0 until InitCrowHuntCountdownLeft has run and
    /// again after UninitCrowHuntCountdownLeft.
    /// </summary>
    private bool  crowHuntGeneratedDurationIsInit;
    private float crowHuntGeneratedDuration;

    #region CanSpawnDemon stuffs

    /// <summary>
    /// Seconds a cached CanSpawnDemon answer stays valid before the whole cache is rebuilt.
    /// </summary>
    const           float                           CST_delayToRecomputeCanSpawnDemonCache = 1;
    private         Dictionary<EAIEntityType, CanSpawnInfo> canSpawnDemonCache             = new();
    private class  CanSpawnInfo
    {
        public float lastComputeTime;
        public bool state;
        public CanSpawnInfo(float _lastComputeTime, bool _state) { lastComputeTime = _lastComputeTime; state = _state; }
        /// <summary>
        /// A lastComputeTime of -30 is older than the one-second window at any time above -29, so a
        /// type with no cache entry forces a rebuild.
        /// </summary>
        public static CanSpawnInfo Default() { return new CanSpawnInfo(-30, true); }
    }

    #endregion

    #region Properties

    public List<AssignedSpecialCosmetics> NightCosmetics { set => this.nightCosmetics = value; }

    public bool ForceCosmeticChange { set => forceCosmeticChange = value; }

    public int GetCandleCooldown => this.candleCooldown;

    public float CrowHuntGeneratedDuration => this.crowHuntGeneratedDuration;

    #endregion

    #region Lifecycle Events: Awake and OnDestroy

    /// <summary>
    /// Assigning the ActionArea delegates with = replaces any handler already stored there.
    /// OnDestroy sets them back to null and removes the five GameManager handlers added here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        ActionArea.OnActionStarted = StartTile.PauseInternalGame;
        ActionArea.OnActionEnded   = StartTile.ResumeInternalGame;

        GameManager.OnGamemodeStartGameEvents  += OnGamemodeStartGame;
        GameManager.OnGamemodeStartRoundEvents += OnGamemodeStartRound;
        GameManager.OnGamemodeEndGameEvents    += OnGamemodeEndGame;
        GameManager.OnGenericEndGameEvents     += OnGenericEndGame;
        GameManager.OnGamemodeChangedEvents    += OnGamemodeChanged;
    }

    /// <summary>
    /// Bloodhaven initialises the special cosmetics and the candle round. The tutorial modes dress
    /// the lobby demon, start the demon child effects, hide the tutorial artifact and play the
    /// spawn sound.
    /// </summary>
    private void Start()
    {
        EGameMode gameMode = GameManager.GameMode;

        if ( gameMode == EGameMode.Bloodhaven )
        {
            SpecialCosmeticHandler.Instance.InitSpecialCosmeticsList();
            GhostCandleUpdater.Instance.OnGamemodeStartRound();
        }
        else if ( gameMode == EGameMode.TutorialHunt || gameMode == EGameMode.TutorialHideSeek )
        {
            string[] cosmeticId =
            {
                DEMON_LOBBY_HAT_ID, "0", "0", "0", "0", "0", "0", DEMON_LOBBY_BODY_ID
            };

            // LINQ First throws when no database item matches, and the cast throws if an item is
            // not a Cosmetic.
            var unlockableInfo =
                AssetRefLoader.Instance.UnlockableDatabase.Items.First( ( item ) => ( ( Cosmetic )item ).IdNumber ==
                    int.Parse( DEMON_LOBBY_HAT_ID ) );

            SwitchDemonSprite( demonLobbyHat, unlockableInfo );

            unlockableInfo =
                AssetRefLoader.Instance.UnlockableDatabase.Items.First( ( item ) => ( ( Cosmetic )item ).IdNumber ==
                    int.Parse( DEMON_LOBBY_BODY_ID ) );

            SwitchDemonSprite( demonLobbyBody, unlockableInfo );

            // Walks backwards over children whose names contain "Demon", skipping the lobby hat
            // and body, and starts the EffectAnimator two levels down in each one.
            for ( int i = transform.childCount - 1; i >= 0; i-- )
            {
                if ( !transform.GetChild( i ).name.Contains( "Demon" ) ||
                     transform.GetChild( i ) == demonLobbyHat.transform ||
                     transform.GetChild( i ) == demonLobbyBody.transform ) continue;

                transform.GetChild( i ).GetChild( 0 ).GetChild( 0 )
                         .GetComponent<EffectAnimator>()
                         .StartEffectAnim();
            }

            tutorialArtifact.ToggleArtifactCollider( false );

            Sound.Play( "glove_spawn" );
        }

        // In these three modes, each tutorial demon is linked to the assigned controller whose
        // first id equals its hat id plus 100000. For example, hat id 5 matches assigned id
        // 100005.
        if ( gameMode == EGameMode.Bloodhaven || gameMode == EGameMode.TutorialHunt ||
             gameMode == EGameMode.TutorialHideSeek )
        {
            var tutorialDemons = transform.GetComponentsInChildren<AIControllerTutorial>();

            foreach ( AIControllerTutorial tutorialDemon in tutorialDemons )
            {
                // Demons with "Irl" in their name are left unlinked and unspawned.
                if ( tutorialDemon.name.Contains( "Irl" ) ) continue;

                FirstPersonEntity entityLinked = ( FirstPersonEntity )AIDirector.GetAllControllerAssigned().Find(
                    ( controller ) =>
                        controller.GetAssignedID.Item1 == tutorialDemon.Cosmetics.HatID + 100000 );

                // A demon with no matching controller is skipped and is not spawned here.
                if ( entityLinked == null ) continue;

                // The linked entity's portrait takes the tutorial demon's current sprite before
                // spawning.
                entityLinked.GetAssignedAppearance.portraitSprite = tutorialDemon.Visual.sprite;

                // Tile and position are set from the linked body's world position before Spawn,
                // which then receives the same position, speed 0.1 and spectating disabled.
                tutorialDemon.GetAssignedTile = entityLinked.BodyVisual.transform.position.ToTile();
                tutorialDemon.SetPosition( entityLinked.BodyVisual.transform.position );

                tutorialDemon.Spawn( tutorialDemon.Data,
                                     entityLinked.BodyVisual.transform.position,
                                     .1f,
                                     false,
                                     default,
                                     tutorialDemon.PropertiesData,
                                     tutorialDemon.Cosmetics,
                                     entityLinked );
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ActionArea.OnActionStarted = null;
        ActionArea.OnActionEnded   = null;

        GameManager.OnGamemodeStartGameEvents  -= OnGamemodeStartGame;
        GameManager.OnGamemodeStartRoundEvents -= OnGamemodeStartRound;
        GameManager.OnGamemodeEndGameEvents    -= OnGamemodeEndGame;
        GameManager.OnGenericEndGameEvents     -= OnGenericEndGame;
        GameManager.OnGamemodeChangedEvents    -= OnGamemodeChanged;
    }

    #endregion

    #region Gamemode Lifecycle Events: OnGamemodeStartGame

    /// <summary>
    /// Tutorial modes register the local entity as playable. Bloodhaven starts the lobby timer and
    /// fires Prepare and then PrepareStart. Laboratory resets the first corruption multiplier to 1.
    /// </summary>
    public void OnGamemodeStartGame()
    {
        switch ( GameManager.GameMode )
        {
            case EGameMode.TutorialHideSeek:
            case EGameMode.TutorialHunt:
                AIDirector.Instance.AddPlayableEntity( FirstPersonEntity.LocalEntity );
                break;
            case EGameMode.Bloodhaven:
                // When the lobby timer ends, LevelManager.NewRound is called.
                MMenu.Instance.SetTimer( LevelManager.Instance.bloodhavenLobbyDuration,
                                         LevelManager.Instance.NewRound );

                TaskManager.Event( GameManager.GameMode,
                                   ETaskHandler.Prepare );
                TaskManager.Event( GameManager.GameMode,
                                   ETaskHandler.PrepareStart );
                break;
            case EGameMode.Laboratory:
                // The multipliers are read, changed at index 0 and then assigned back through the
                // property.
                var multipliers = CorruptionManager.Instance.Multipliers;
                multipliers[ 0 ] = 1f;
                CorruptionManager.Instance.Multipliers = multipliers;
                break;
        }
    }

    #endregion

    #region Gamemode Lifecycle Events: OnGamemodeStartRound

    /// <summary>
    /// Bloodhaven switches to night and fires Start. Expert fires Start only when the guard below
    /// passes. Harvest and Hunt start their tutorial phases on the server only.
    /// </summary>
    public void OnGamemodeStartRound()
    {
        switch ( GameManager.GameMode )
        {
            case EGameMode.Bloodhaven:
                BloodhavenTaskHandler.Instance.EnableSabotages();

                TaskManager.Event( GameManager.GameMode,
                                   ETaskHandler.Start );

                break;
            // The guard passes when the local client is not a PlayableEntity, or when it is one
            // and is active.
            case EGameMode.Expert when ( LocalClient.Client as PlayableEntity == null ) ||
                                       ( LocalClient.Client as PlayableEntity ).IsActive:
                ExpertPhasesManager.IsFirstExpertTutorial = false;
                LevelManager.Instance.SetExpertPortal( false );

                TaskManager.Event( GameManager.GameMode,
                                   ETaskHandler.Start );

                break;
            case EGameMode.Harvest:
                if ( NetworkUtils.IsOnServer() )
                {
                    // FindObjectOfType returns the first active TutoHarvestHuntManager in the
                    // scene.
                    FindObjectOfType<TutoHarvestHuntManager>().OnHarvestPhase();
                }

                break;
            case EGameMode.Hunt:
                if ( NetworkUtils.IsOnServer() )
                {
                    FindObjectOfType<TutoHarvestHuntManager>().OnHuntPhase();
                }

                break;
        }
    }

    private void SwitchDemonSprite( SpriteRenderer image, UnlockableInfo unlockableInfo )
    {
        // A missing renderer is ignored and the sprite is left untouched.
        if ( image == null ) return;

        image.sprite = unlockableInfo.Sprite;
    }

    #endregion

    #region Toggle Night Cosmetics

    /// <summary>
    /// Toggle the appearance of the players with ghost appearance on
    /// </summary>
    public void RemoveNightCosmetics()
    {
        // Only Bloodhaven clears night state: the list is replaced with a new empty one and all
        // four ghost candles turn off with a 0.5 Swing animation.
        if ( !GameManager.GameMode.Equals( EGameMode.Bloodhaven ) )
            return;

        nightCosmetics = new List<AssignedSpecialCosmetics>();

        GhostCandleUpdater.Instance.OverrideGhostCandlesState( new bool[]
            {
                false, false, false, false
            },
            false,
            .5f,
            E_GhostCandleAnimationPattern.Swing );
    }

    #endregion

    #region Gamemode Lifecycle Events: OnGamemodeEndGame

    /// <summary>
    /// Bloodhaven stops the candle loop and destroys every child whose name contains "Demon". The
    /// tutorial modes destroy the same children except the lobby hat and body.
    /// </summary>
    public void OnGamemodeEndGame()
    {
        switch ( GameManager.GameMode )
        {
            case EGameMode.Bloodhaven:
                GhostCandleUpdater.Instance.StopGhostCandleLoop();

                // Unity's Destroy takes effect at the end of the frame, so the child count stays
                // stable during this backward loop.
                for ( int i = transform.childCount - 1; i >= 0; i-- )
                {
                    if ( !transform.GetChild( i ).name.Contains( "Demon" ) ) continue;

                    Destroy( transform.GetChild( i ).gameObject );
                }

                break;
            case EGameMode.TutorialHideSeek:
            case EGameMode.TutorialHunt:
                for ( int i = transform.childCount - 1; i >= 0; i-- )
                {
                    if ( !transform.GetChild( i ).name.Contains( "Demon" ) ||
                         transform.GetChild( i ) == demonLobbyHat.transform ||
                         transform.GetChild( i ) == demonLobbyBody.transform ) continue;

                    Destroy( transform.GetChild( i ).gameObject );
                }

                break;
        }
    }

    /// <summary>
    /// Every game end clears night cosmetics, and that call returns at once outside Bloodhaven.
    /// </summary>
    public void OnGenericEndGame() { RemoveNightCosmetics(); }

    #endregion

    #region Day Night Cycle

    /// <summary>
    /// Whenever the day / night cycle changes, do something according to what's happening.
    /// </summary>
    /// <param name="cycleState"></param>
    private void ChangeCycle( CycleState cycleState, bool playSound = true )
    {
        // DONT USE GameManager.GameMode FUNCTION.
        // Use LevelManager.Instance.GetCurrentGamemode instead
        if ( !LevelManager.Instance.GetCurrentGamemode.Equals( EGameMode.Bloodhaven ) )
            return;

        // Night maps to a non-instant toggle into night; any other cycle state toggles night off.
        bool night = cycleState == CycleState.Night;

        ToggleNightCosmetics( night, instant: false );
    }

    /// <summary>
    /// Stores the duration and hands the countdown to MMenu, which then answers
    /// GetCrowHuntCountdownLeft.
    /// </summary>
    public void InitCrowHuntCountdownLeft( float _crowHuntDuration, int _crowHuntStartTimeMilliseconds )
    {
        crowHuntGeneratedDurationIsInit = true;
        crowHuntGeneratedDuration = _crowHuntDuration;
        MMenu.Instance.InitCrowHuntCountdown( _crowHuntDuration, _crowHuntStartTimeMilliseconds );
    }

    public void UninitCrowHuntCountdownLeft()
    {
        crowHuntGeneratedDurationIsInit = false;
        MMenu.Instance.StopCrowHuntCountdown();
    }

    /// <summary>
    /// Returns 0 before initialisation or after uninit; otherwise returns whatever MMenu reports.
    /// </summary>
    public float GetCrowHuntCountdownLeft()
    {
        return crowHuntGeneratedDurationIsInit ? MMenu.Instance.GetCrowHuntCountdownLeft() : 0;
    }

    #endregion

    #region Ghost Candle Hide N' Seek

    /// <summary>
    /// Candle calls are forwarded unchanged to the GhostCandleUpdater singleton.
    /// </summary>
    public void EnableCandleAtIndex( int index ) { GhostCandleUpdater.Instance.EnableCandleAtIndex( index ); }

    public void DisableCandleAtIndex( int index ) { GhostCandleUpdater.Instance.DisableCandleAtIndex( index ); }

    #endregion

    #region Day & Night and Ghost Candle Network Sync

    /// <summary>
    /// Rebuilds day/night state from network data. A non-empty cosmetics list means night, and the
    /// light mask changes over 1.5. Candles and demon hat choices are then applied per mode.
    /// </summary>
    public void ReplicateBloodhavenGameState( List<AssignedSpecialCosmetics> _nightCosmetics,
        List<int> _inactiveGhostCandles )
    {
        NightCosmetics = _nightCosmetics;
        CycleState cycleState = _nightCosmetics.Count > 0 ? CycleState.Night : CycleState.Day;

        LevelManager.Instance.ChangeLightMask( SpecialCosmeticHandler.Instance.GetLightMaskForCycleState( _nightCosmetics.Count > 0 ),
                                               1.5f );

        switch ( GameManager.GameMode )
        {
            case EGameMode.Expert:
                // Expert disables each listed candle index and switches its own light mask
                // according to the cycle.
                _inactiveGhostCandles.ForEach( DisableCandleAtIndex );
                LevelManager.Instance.ChangeExpertLightMask( cycleState );
                break;

            case EGameMode.Bloodhaven:
                _inactiveGhostCandles.ForEach( DisableCandleAtIndex );

                // For each pair, the controller whose appearance id contains the given id gets its
                // night hat choice set to (assigned, given). Pairs with no match are skipped.
                foreach ( var cos in _nightCosmetics )
                {
                    var demon = AIDirector.GetAllControllerAssigned().Find( controller =>
                    {
                        return controller.GetAppearance().IdNumber.Contains( cos.given );
                    } )?.Controller;

                    if ( demon != null )
                    {
                        demon.Cosmetics.HatNightChoice.Item1 = cos.assigned;
                        demon.Cosmetics.HatNightChoice.Item2 = cos.given;
                    }
                }

                break;
        }
    }

    /// <summary>
    /// Change the hats appearance for all players with same id
    /// </summary>
    /// <param name="isNight"></param>
    /// <param name="instant"></param>
    /// <param name="toggleDelay"></param>
    public void ToggleNightCosmetics( bool    isNight,
                                      bool    instant,
                                      float   toggleDelay = NIGHT_COSMETICS_TOGGLE_TIME_SABOTAGE )
    {
        // Readiness is sampled once, before any player is retagged.
        bool isReady = PlayerHandler.Instance.GetAllPlayers().All( playableEntity => playableEntity.IsReady );

        // Inner functions
        void Action()
        {
            // Retags each player as DemonPlayer at night or as Player by day, and starts their
            // idle timer without awaiting it. When offline, the tutorial demon's appearance
            // follows the same switch.
            PlayerHandler.Instance.GetAllPlayers().ForEach( player =>
            {
                var tag = isNight ? ITagClient.DemonPlayer : ITagClient.Player; 

                // Logs only for the player at IO index 0.
                if ( player.GetIOIndex == 0 )
                {
                    Debug.Log($"[{player.GetIOIndex}] Player : {player.GetIdNumber} / {player.GetPlayerType} / {tag}");
                }

                player.ChangePlayerTag( tag );
                player.StateController.StartIdleTimer( isNight ).Forget();
            } );

            if ( NetworkUtils.IsOffline )
            {
                DemonTutorialHandler.Instance.ChangeDemonAppearance( isNight );
            }
        }

        // Offline, candle changes and demon despawns are skipped and players are retagged at once.
        if ( NetworkUtils.IsOffline )
        {
            Action();
            return;
        }

        // Online, if any player is not ready or the change is forced, only the retag happens.
        if ( isReady == false || forceCosmeticChange )
        {
            Action();
        }
        else
        {
            // Going to day turns all four candles off with a 1.5 Swing animation before anything
            // else.
            if ( isNight == false )
            {
                GhostCandleUpdater.Instance.OverrideGhostCandlesState( new bool[]
                    {
                        false, false, false, false
                    },
                    false,
                    1.5f,
                    E_GhostCandleAnimationPattern.Swing );
            }

            // An instant toggle stops here, so in this branch players are not retagged and demons
            // are not despawned.
            if ( instant ) return;

            // Groups the pairs by the matched demon's hat id plus 100000. Pairs with no matching
            // controller get a null key and are skipped below.
            var groupByNightCosmetics =
                nightCosmetics.GroupBy( cos =>
                {
                    var demon = AIDirector.GetAllControllerAssigned().Find( controller =>
                    {
                        return controller.GetAppearance().IdNumber.Contains( cos.given );
                    } )?.Controller;

                    return demon?.Cosmetics.HatID + 100000;
                } );

            foreach ( var cosmetics in groupByNightCosmetics )
            {
                if ( cosmetics.Key == null ) continue;

                // Only the first pair of each group is used to find and despawn its controller, so
                // each demon receives one Decay despawn without an effect.
                var cos = cosmetics.First();
                var demon = AIDirector.GetAllControllerAssigned().Find( controller =>
                {
                    return controller.GetAppearance().IdNumber.Contains( cos.given );
                } );

                demon.Controller.Despawn( EAIStopReason.Decay, false );
            }

            // All four candles are then set to match the new cycle, using the updater's default
            // arguments for the rest.
            GhostCandleUpdater.Instance.OverrideGhostCandlesState( new bool[]
                {
                    isNight, isNight, isNight, isNight
                } );

            Action();
        }
    }

    #endregion

    #region Sabotage

    public void EnableSabotages()
    {
        // Cancels any pending Invoke of ToggleNightCosmetics, then switches to night with the
        // 3-second delay value.
        CancelInvoke( nameof(ToggleNightCosmetics) );
        ToggleNightCosmetics( true, false, NIGHT_COSMETICS_TOGGLE_TIME_DAY_CYCLE_CHANGE );
    }

    /// <summary>
    /// On a switch to Hunt, the server despawns this object's child AI entities. Each client then
    /// destroys its minimap dots and resets the local objects on tutorial managers and peddles.
    /// Every mode change stops all AIDirector coroutines.
    /// </summary>
    private void OnGamemodeChanged( EGameMode gamemode )
    {
        switch (gamemode)
        {
            case EGameMode.Hunt:
                foreach ( AIEntity aiEntity in this.GetComponentsInChildren<AIEntity>() )
                {
                    if ( NetworkUtils.IsOnServer() )
                    {
                        aiEntity.DespawnNPC();
                    }
                }
                
                foreach ( var gettedMinimapDot in this.miniMapDotParent.GetComponentsInChildren<MinimapDot>() )
                {
                    Destroy( gettedMinimapDot.gameObject );
                }
                
                foreach ( var gettedSigils in FindObjectsOfType<TutoHarvestHuntManager>() )
                {
                    gettedSigils.SetLocalGameObjects();
                }
                
                foreach ( var gettedPeddles in FindObjectsOfType<HarvestHuntTutoPeddle>() )
                {
                    gettedPeddles.SetLocalGameObjects();
                }
                break;
        }
        AIDirector.Instance.StopAllCoroutines();
    }
    /// <summary>
    /// Used by demon sabotage to change player skin.
    /// Only visible for player without former demon hat unlockable.
    /// Server RPC.
    /// </summary>
    public void ChangeAppearanceSabotage( string[] extraData )
    {
        // Expects exactly one element, the player id; Convert.ToInt32 throws on non-numeric text.
        if ( extraData != null && extraData.Length == 1 )
        {
            // 1. Request local player to server
            var player = PlayerHandler.Instance.GetFirstPlayerWithId( Convert.ToInt32( extraData[ 0 ] ) );

            if ( GameManager.GameMode == EGameMode.Bloodhaven )
            {
                // In Bloodhaven, a player without the listed hat is retagged by player type and
                // has night cosmetics reverted. Holders of that hat stay demon-tagged.
                if ( !( player as PlayableEntity ).GetAssignedCosmetics.HatAssigned.Contains( "10007000" ) )
                {
                    player.ChangePlayerTag( player.GetPlayerType == EPlayerType.Demon
                        ? ITagClient.DemonPlayer
                        : ITagClient.Player );
                    
                    player.RevertNightCosmetics();
                }
                else
                {
                    player.ChangePlayerTag( ITagClient.DemonPlayer );
                }
            }
            else
            {
                // Outside Bloodhaven, only holders of the other listed hat id are retagged as
                // demon; everyone else is left unchanged.
                if ( ( player as PlayableEntity ).GetAssignedCosmetics.HatAssigned.Contains( "10000753" ) )
                {
                    player.ChangePlayerTag( ITagClient.DemonPlayer );
                }
            }
        }
    }
    #endregion

    #region CanSpawnDemon

    /// <summary>
    /// Answers from the cache unless it is empty or this type's entry is more than one second old.
    /// Example: computed at 10.0, a query at 10.5 is served from the cache and a query at 11.2
    /// triggers a rebuild.
    /// </summary>
    public bool CanSpawnDemon( EAIEntityType _type )
    {
        float now   = FixedPoint.Time;

        bool needRecomputing = (canSpawnDemonCache.Count == 0);

        if (needRecomputing == false)
        {
            CanSpawnInfo alignementChoicesWithPlayers = canSpawnDemonCache.GetValueOrDefault( _type, CanSpawnInfo.Default() );

            needRecomputing |= (alignementChoicesWithPlayers.lastComputeTime + CST_delayToRecomputeCanSpawnDemonCache < now);
        }

        if (needRecomputing)
        {
            // A rebuild refreshes every type in the configured alignment choices at once, all with
            // the same timestamp.
            foreach ( EAIEntityType type in GameManager.GetConfig.GameConfig.AlignementChoices )
            {
                int demonToTargetCount = this.CountTargetablePlayers( type );

                // Spawning needs both the cycle check and at least one targetable player.
                bool canThereSpawnADemon =
                    (IsDemonMatchCycle( type ) && demonToTargetCount != 0);

                canSpawnDemonCache[ type ] = new CanSpawnInfo( now, canThereSpawnADemon );
            }
        }

        return canSpawnDemonCache[ _type ].state;
    }

    private int CountTargetablePlayers( EAIEntityType _type )
    {
        // Keeps players that are not demons and have a non-null object and transform. They must
        // also carry a tag listed in ITagClient.playerTags, must not have lost in Expert while
        // networking is enabled, and must meet the requirement for this AI type.
        List<PlayableEntity> playersAvailableToActAsDemon = PlayerHandler.Instance.GetAllPlayers().FindAll(
                                                                                                           ( playableEntity ) =>
                                                                                                           {
                                                                                                               if ( playableEntity
                                                                                                                          .SpookleTown
                                                                                                                          .IsDemon ) return false;

                                                                                                               // Adding checks on some cases where the containers are null.
                                                                                                               if ( playableEntity
                                                                                                                            .GetGameObject() ==
                                                                                                                    null )
                                                                                                                   return false;

                                                                                                               if ( playableEntity
                                                                                                                            .GetGameObject()
                                                                                                                            .transform ==
                                                                                                                    null )
                                                                                                                   return false;

                                                                                                               var tag =
                                                                                                                   playableEntity
                                                                                                                      .GetGameObject()
                                                                                                                      .transform
                                                                                                                      .tag;

                                                                                                               if ( ITagClient
                                                                                                                          .playerTags.Find(
                                                                                                                        ( playerTag ) =>
                                                                                                                            tag.CompareTo( playerTag ) ==
                                                                                                                            0 ) ==
                                                                                                                   null )
                                                                                                                   return false;

                                                                                                               if ( NetworkUtils.IsEnabled &&
                                                                                                                   playableEntity.Expert_LostState() ==
                                                                                                                   EPlayerLostState.Lost ) return false;

                                                                                                               return new AIEntityRequirement
                                                                                                               {
                                                                                                                   Type = _type
                                                                                                               }.HasRequirement( playableEntity );
                                                                                                           } );

        // Then counts only the players that also pass IsValidPlayerToTarget.
        return playersAvailableToActAsDemon.Count( ( player ) => IsValidPlayerToTarget( player ) );
    }

    private bool IsDemonMatchCycle( EAIEntityType _type )
    {
        // The first group is always allowed. The next groups follow their LevelManager light flag.
        // NewLullaby_easy and any unlisted type are refused.
        switch ( _type )
        {
            case EAIEntityType.GhostNeutral:
            case EAIEntityType.HunterCompetitionNormal:
            case EAIEntityType.FlyingCarpetNormal:
            case EAIEntityType.GooseyNeutral:
            case EAIEntityType.Crusher:
            case EAIEntityType.HunterNeutral:
            case EAIEntityType.HunterStun:
            case EAIEntityType.Cow:
            case EAIEntityType.NewHunterCompetitionNormal:
            case EAIEntityType.NewFlyingCarpetCompetition:
            case EAIEntityType.NONE:
                return true;
            case EAIEntityType.MajorDick:
            case EAIEntityType.HunterCompetitionMajorDick:
            case EAIEntityType.FlyingCarpetMajorDick:
            case EAIEntityType.PetMajorDick:
            case EAIEntityType.NewFlyingCarpetMajorDick:
            case EAIEntityType.ClassicHunterMajorDick:
            case EAIEntityType.NewHunterCompetitionMajorDick:
                return LevelManager.GetNightLights;
            case EAIEntityType.GhostJackOLantern:
            case EAIEntityType.HunterCompetitionJackOLantern:
            case EAIEntityType.FlyingCarpetJackOLantern:
            case EAIEntityType.PetJackOLantern:
            case EAIEntityType.ClassicHunterJackOLantern:
            case EAIEntityType.NewHunterCompetitionJackOLantern:
            case EAIEntityType.NewFlyingCarpetJackOLantern:
                return LevelManager.GetPumpkinHauntLights;
            case EAIEntityType.NewHallucination:
                return LevelManager.GetHauntedHouseLights;
            case EAIEntityType.NewLullaby_easy:
                return false;
        }

        return false;
    }

    #endregion

    private bool IsValidPlayerToTarget( PlayableEntity playerToTarget )
    {
        // Vector3.Equals compares components exactly, so only a player at exactly (0, 0, 46) is
        // excluded by position. Players who are not ready are excluded too.
        bool valid = ( playerToTarget.GetGameObject().transform.position.Equals( new Vector3( 0, 0, 46 ) ) == false ) &&
                     ( playerToTarget.IsReady == true );

        return valid;
    }

	#region sound

    /// <summary>
    /// Volume comes from the Sound entry named after the clip, or 0.75 if there is none. With
    /// playSound false, the clip is still assigned and played, only muted.
    /// </summary>
    public void PlaySound( AudioClip clip, bool playSound = true )
    {
        if ( clip == null ) return;

        var soundToPlay = Sound.GetOrCreateSound( clip.name );
        audioSource.volume = ( soundToPlay == null ) ? .75f : soundToPlay.Volume;

        audioSource.Stop();
        audioSource.clip   = clip;
        audioSource.mute   = !playSound;

        audioSource.Play();
    }

    #endregion
}
