/*
 * Runs the carnival map on each client: map lifecycle, round, meeting and player callbacks are
 * passed on to the map's parts, which are the popcorn machines, litter pickups, the rabbit
 * transition, the wheel of effects, the rollercoaster and the ticket display. Many changes happen
 * only on the Photon master client, which then calls FeatureReplication; FeatureEnable and
 * FeatureDisable react to individual feature values from the list that GetMapFeatures builds.
 * OnMapLoad must run before the rest, because it creates partiedPlayers, fetches the concussion
 * vignette and registers the events module that OnMapEventReceive forwards to. The concussion
 * effect links a URP vignette, a cutoff parameter on an audio mixer and the mixer group chosen for
 * each player. The speed boost and the rabbit check listen to ResetPlayerTaskStates, so a reset of
 * task states ends them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Managers.GameManagers.Maps.Carnival;
using Core;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using Utilities;

namespace Managers.GameManagers
{
    public partial class CarnivalManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithFeatures, IMapWithSabotages, IMapHasRoofs, IMapHasSimpleRoofs, IMapHasIntercom, IMapHasTickets, IMapHasCorpseSplatter
    {
        /// <summary>
        /// Assigned at the end of OnMapLoad. Until then it is null, and OnMapEventReceive drops
        /// every event it gets.
        /// </summary>
        private CarnivalEvents eventsModule;
        
        /// <summary>
        /// The Separator attributes only group fields in the inspector; they have no effect on
        /// runtime behaviour.
        /// </summary>
        [Separator("Prefabs")]
        [SerializeField] private Handlers.GameHandlers.BodyHandler corpseSplatterPrefab;
        
        [Separator("Map Handlers")]
        [SerializeField] private Handlers.GameHandlers.RoofHandler roofHandler;//Rabbit 
        /// <summary>
        /// Handed out through GetSimpleRoofs for the IMapHasSimpleRoofs interface; GetRoofs does
        /// the same for the rabbit roof handler above.
        /// </summary>
        [SerializeField] private SimpleRoofHandler simpleRoofHandler;//Rollercoaster
        [SerializeField] private IntercomHandler intercomHandler;
        /// <summary>
        /// The single rollercoaster instance. Every rollercoaster entry in GetMapFeatures
        /// references it, and SendRollercoasterSpeedUp searches the feature list for it.
        /// </summary>
        [SerializeField] private RollercoasterMapFeature rollercoasterFeature;
        
        /// <summary>
        /// Task identifiers are compared as exact strings; ROLLERCOASTER_TASK_ID is the one passed
        /// to DisplayTaskFailure when the rollercoaster is destroyed.
        /// </summary>
        [Separator("Sabotages")]
        public const string LITTER_TASK_ID = "C_CleanUpLitter";
        /// <summary>
        /// Private, unlike the ticket version below, so other classes can only reach the ticket
        /// variant of the rabbit task by its constant.
        /// </summary>
        private const string RABBIT_TASK_ID = "C_CatchARabbit";
        public const string RABBIT_TICKET_TASK_ID = "C_CatchARabbitTicket";
        public const string ROLLERCOASTER_TASK_ID = "C_RollercoasterFall";

        // Litter
        [SerializeField] private LitterPickup[] litterPrefabs;
        /// <summary>
        /// Indexed by the position argument of Litter_CreateLitter; GetNumberOfLitterPositions
        /// returns its length, so valid positions run from 0 to Length - 1.
        /// </summary>
        [SerializeField] private Transform[] litterSpawns;
        
        // Popcorn
        [Separator("IOs")]
        [SerializeField] private MakePopcorn_IO makePopcornIO_1;
        /// <summary>
        /// Both popcorn IOs are set up in OnMapLoad and closed together in ClosePanels, so a third
        /// machine would have to be added in both places.
        /// </summary>
        [SerializeField] private MakePopcorn_IO makePopcornIO_2;
        
        // Tiger
        [Separator("Tiger")]
        [SerializeField] private Animator tigerAnimator;
        /// <summary>
        /// Animator trigger name fired by Tiger_EatAnimation; it must match a trigger parameter on
        /// tigerAnimator.
        /// </summary>
        private const string TIGER_EAT_ANIMATION_ID = "tiger_eat";

        // Ticket System 
        [Separator("Ticket System")]
        [SerializeField] private TicketDisplay ticketDisplay;
        /// <summary>
        /// Serializable so that both UI references can be assigned in the inspector.
        /// Ticket_CheckToEnableDisplay shows or hides the two together.
        /// </summary>
        [Serializable]
        private struct TicketDisplay
        {
            /// <summary>
            /// Background image of the ticket counter; it is made active or inactive at the same
            /// moment as the number text.
            /// </summary>
            public UnityEngine.UI.Image background;
            /// <summary>
            /// Shows localNumberOfTickets as plain decimal text, written by
            /// Ticket_SetPlayerTicketCount.
            /// </summary>
            public TMPro.TextMeshProUGUI ticketNumberText;
        }
        /// <summary>
        /// Local cache of the ticket count, held as a byte, so its range is 0 to 255.
        /// Ticket_SetPlayerTicketCount writes it, and Ticket_IsTicketsEnabled reloads it from the
        /// local character's tickets field whenever it runs.
        /// </summary>
        private byte localNumberOfTickets = 0;
        
        // Rabbit
        [Separator("Rabbit Sabotage")]
        public const byte RABBIT_TICKET_COST = 6;
        /// <summary>
        /// Together with the Y offset this gives the shadow offset for a rabbit: no horizontal
        /// shift and 0.35 units downward.
        /// </summary>
        public const float RABBIT_SHADOW_OFFSET_X = 0;
        public const float RABBIT_SHADOW_OFFSET_Y = -0.35f;
        /// <summary>
        /// Holds the same two values that MapSpecificFootstepConditions returns while the rabbit
        /// ticket sabotage is active and there is no concussion.
        /// </summary>
        protected readonly int[] RABBIT_FOOTSTEP_RANGE = { 3, 7 };
        [SerializeField] private Handlers.GameHandlers.TransitionHandlers.RabbitTicketSabotageTransition rabbitTicketSabotageTransition;
        [SerializeField] private RuntimeAnimatorController rabbitAnimatorController;
        [SerializeField] private Animator rabbitTransformEffect;
        public const float RABBIT_SPEED = 6;
        /// <summary>
        /// Handle of the coroutine from CheckIfLocalPlayerIsARabbit. It is kept so that
        /// Rabbit_OnEndTicketSabotage and OnMapStop can stop it; it stays null on clients that
        /// never started it.
        /// </summary>
        private Coroutine checkForPlayerRabbits;

        // Wheel
        [Separator("Wheel Of Effects")]
        [SerializeField] private Prefabs.UI.Task_Panels.Carnival.WheelOfEffects_IO wheelOfEffectsIO;
        /// <summary>
        /// Its interactable flag is switched only by WheelOfEffects_SetInteractable.
        /// </summary>
        [SerializeField] private APIs.DragAndDrop.Interactable wheelOfEffectsInteractable;
        public const byte WHEEL_TICKET_PRICE = 4;
        
        // Concussion
        [Separator("Concussion")]
        [SerializeField] private UnityEngine.Rendering.Volume concussionVolume;
        /// <summary>
        /// Filled by the TryGet call in OnMapLoad from concussionVolume's profile. The toggle and
        /// the zoom-out coroutine write its active flag and intensity directly.
        /// </summary>
        private UnityEngine.Rendering.Universal.Vignette concussionVignette;
        /// <summary>
        /// Together with the two constants below: the vignette starts at 0.7 when a concussion
        /// begins and climbs linearly to 1 over 2 seconds, after which it is switched off.
        /// </summary>
        private const float CONCUSSION_VIGNETTE_MIN_INTENSITY = 0.7f;
        private const float CONCUSSION_VIGNETTE_MAX_INTENSITY = 1f;
        private const float CONCUSSION_VIGNETTE_DURATION = 2f;
        /// <summary>
        /// Running vignette coroutine. WheelOfEffects_ToggleConcussionEffect stops it before
        /// starting anything new, so two fades never write the intensity at the same time.
        /// </summary>
        private Coroutine concussionVolumeLerp;
        /// <summary>
        /// Voices of living players are routed here while IsConcussionActive is true; its mixer
        /// carries the cutoff parameter below.
        /// </summary>
        [SerializeField] private UnityEngine.Audio.AudioMixerGroup concussedVoiceMixer;
        /// <summary>
        /// Name of the exposed mixer parameter. If the mixer does not expose it, GetFloat fails and
        /// the fade coroutine exits on its first check.
        /// </summary>
        private const string CONCUSSED_CUT_OFF_FREQ_ID = "ConcussedCutoffFreq";
        /// <summary>
        /// The cutoff starts at 800 and is multiplied by 1.002 every frame until it reaches 22000.
        /// That takes about ln(27.5)/ln(1.002), roughly 1659 frames, which is around 28 seconds at
        /// 60 fps.
        /// </summary>
        private const float CONCUSSED_CUT_OFF_FREQ_DEFAULT = 800f;
        private const float CONCUSSED_CUT_OFF_MAX = 22000f;
        private const float CONCUSSED_CUT_OFF_INCREASE_CONSTANT = 1.002f;
        /// <summary>
        /// Running cutoff fade, restarted by WheelOfEffects_SetConcussedAudioMixer so that only one
        /// coroutine raises the frequency.
        /// </summary>
        private Coroutine fadeConcussedAudio;

        // Rollercoaster
        private const bool ROLLERCOASTER_IS_NORTH_DEFAULT = true;
        /// <summary>
        /// Speed value passed to SetNorthSound for RollercoasterSpeed0, so speed 0 plays the same
        /// sound level as speed 1.
        /// </summary>
        public const float ROLLERCOASTER_DEFAULT_SPEED = 1;
        
        // Global Party
        private List<Handlers.GameHandlers.PlayerHandlers.EntityReference> partiedPlayers;
        
        // Speed Boost
        private bool isBoosted = false;
        public const float SPEED_BOOST_MULTIPLIER = 1.25f;
        
        // Teleport
        [Separator("Teleport")]
        [SerializeField] private Animator teleportPoofPrefab;
        /// <summary>
        /// Poof position at the wheel. When this or the prefab is unassigned, the teleport still
        /// moves the player but skips that poof.
        /// </summary>
        [SerializeField] private Transform teleportPoofWheelLocation;
        private const float TELEPORT_EFFECT_DURATION = 1f;
        
        // Ghost Hide
        public const string OVERRIDE_GHOST_LAYER = "DeatrhStinger";
        
        /// <summary>
        /// Returns whether this manager is connected to the game
        /// </summary>
        public static bool HasInstance
        {
            // Checks only that GlobalState exists before it reads FunctionMap; the component
            // lookup runs again on every access.
            get
            {
                // GlobalState.GetInstance can return null, for example before the game state is
                // created, and then there is no manager.
                GlobalState globalState = GlobalState.GetInstance();
                if (globalState == null)
                    return false;
                return globalState.FunctionMap.gameplayMapManager.HasComponent<CarnivalManager>();
            }
        }
        /// <summary>
        /// Return the stored instance of this manager class
        /// </summary>
        public static CarnivalManager Instance
        {
            // Looks the component up on every read rather than caching it, and returns null while
            // the global state, its game state, the map or the function map is missing.
            get
            {
                GlobalState globalState = GlobalState.GetInstance();
                if (globalState == null || globalState.GameState == null || globalState.GameState.Map == null || globalState.FunctionMap == null)
                    return null;
                return globalState.FunctionMap.gameplayMapManager.GetComponent<CarnivalManager>();
            }
        }
        
        #region Key Functions

        /// <summary>
        /// Order matters here. The base load runs first, partiedPlayers must exist before any party
        /// or popcorn replication, and concussionVignette must be fetched before the toggle writes
        /// to it.
        /// </summary>
        public void OnMapLoad()
        {
            base.OnMapGenericLoad();
            
            //Ticket System IO Setup
            makePopcornIO_1.Setup();
            makePopcornIO_2.Setup();
            
            //Setup IO
            partiedPlayers = new List<Handlers.GameHandlers.PlayerHandlers.EntityReference>();
            // partiedPlayers is created just above, so a wheel result that arrives during setup
            // still finds an empty list.
            wheelOfEffectsIO.Setup();
            
            //Setup Concussion Volume
            concussionVolume.profile.TryGet(out concussionVignette);
            // Applied instantly with the effect off, so the map starts with voices on their
            // default groups, the cutoff at 22000 and the vignette inactive.
            WheelOfEffects_ToggleConcussionEffect(false, true);
            
            //Setup Map Features and Events
            eventsModule = (CarnivalEvents) MapEventManager.RegisterEventModule(typeof(CarnivalEvents), this);
        }
        
        /// <summary>
        /// Only the generic base unload runs; the coroutines here are stopped in OnMapStop and not
        /// on unload.
        /// </summary>
        public void OnMapUnload()
        {
            base.OnMapGenericUnload();
        }

        /// <summary>
        /// Only the master client sets the starting state; the other clients receive it through
        /// feature replication.
        /// </summary>
        public void OnMapStart()
        {
            if (PhotonNetwork.IsMasterClient)
            {
                //Set Rollercoaster Track To North by Default
                FeatureReplication(EMapFeature.RollercoasterSpeed0, ROLLERCOASTER_IS_NORTH_DEFAULT);
                
                // A game at or below PartyAlmostFullySpawnedPlayerCount players starts with party
                // tickets deactivated and may get an opening grant of tickets. For example, with a
                // threshold of 4 and 3 players the branch runs; with 5 players it does not.
                if (Server_GetNumberOfPlayers() <= PartyAlmostFullySpawnedPlayerCount)
                {
                    ActivateAllPartyTickets(false);
                    
                    //Don't add the initial party tickets if the default value is -1
                    if (PartyAddedTicketsOnAllAlmostFullySpawned > 0)
                        AddTicketsToPlayers(Game.GetHostPlayer(), Game.GetLocalPlayer(), PartyAddedTicketsOnAllAlmostFullySpawned);
                }
            }
        }

        /// <summary>
        /// Only the rabbit check is stopped here; the concussion and fade coroutines keep their own
        /// handles.
        /// </summary>
        public void OnMapStop()
        {
            if(checkForPlayerRabbits != null)
                StopCoroutine(checkForPlayerRabbits);
        }
        
        #endregion Key Functions
        
        #region Round Interactions

        /// <summary>
        /// The master activates party tickets each round. From the second round on, it also grants
        /// PartyAddedTicketsOnNewRoundStarted tickets, passing the host and the local player to
        /// AddTicketsToPlayers.
        /// </summary>
        public void OnRoundStart(bool _isFirstRound)
        {
            if (PhotonNetwork.IsMasterClient)
            {
                ActivateAllPartyTickets(true);
                
                if (!_isFirstRound)
                    AddTicketsToPlayers(Game.GetHostPlayer(), Game.GetLocalPlayer(), PartyAddedTicketsOnNewRoundStarted);
            }
        }

        public void OnRoundStop()
        {
            
        }
        
        #endregion Round Interactions
        
        #region Meeting Interactions

        /// <summary>
        /// A meeting cancels every ongoing popcorn session. FindObjectsInactive.Exclude limits this
        /// to machines whose GameObjects are active.
        /// </summary>
        public void OnMeetingStart()
        {
            foreach(var found in FindObjectsByType(typeof(PopcornMachine), FindObjectsInactive.Exclude, FindObjectsSortMode.None))
            {
                // FindObjectsByType with a Type returns UnityEngine.Object values, so each one is
                // cast back to PopcornMachine.
                PopcornMachine machine = found as PopcornMachine;
                machine.CancelIfOngoing();
            }
        }

        public void OnMeetingStop()
        {
            
        }
        
        #endregion Meeting Interactions
        
        #region Tasks and Sabotages
        
        public void OnLocalTaskAssign(GameTask taskId)
        {

        }
        
        /// <summary>
        /// Returns true for any id, including unknown ones.
        /// </summary>
        public bool IsTaskAssignable(string taskId)
        {
            // Every task of the map can be handed out.
            return true;
        }
        
        public void OnLocalTaskCompleted(string taskId)
        {
                
        }

        public void OnSabotageStart(string _sabotageId)
        {
        }

        public void OnSabotageStop(string _sabotageId)
        {
        }
        
        #endregion Tasks and Sabotages
        
        #region Reconnection Interactions
        
        public void OnReconnectGame(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        {
            
        }

        public void OnReconnectLocalPlayer(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        {
            
        }

        public void OnReconnectOtherPlayers(Assets.Scripts.Managers.ConnectionManagers.ReconnectionData _data)
        {
            
        }
        
        #endregion Reconnection Interactions
        
        #region Player Interactions

        public void OnPlayerJoin(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _joiner)
        {
            
        }

        public void OnPlayerQuit(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _leaver)
        {
            // A rabbit who leaves mid-transition leaves it, as a killed one does.
            if (_leaver != null && rabbitTicketSabotageTransition.HasTransitionPlayer(_leaver.character))
                rabbitTicketSabotageTransition.CorpseDestroyedDuringTransition(_leaver.character);
        }
        
        /// <summary>
        /// Matches the quit handler: a killed player who is still in the rabbit transition is
        /// released by CorpseDestroyedDuringTransition.
        /// </summary>
        public void OnPlayerDeath(bool _isKillerKnown, Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killer, Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed)
        {
            if (rabbitTicketSabotageTransition.HasTransitionPlayer(_killed.character)) 
                rabbitTicketSabotageTransition.CorpseDestroyedDuringTransition(_killed.character);
        }

        public void OnPlayerSpecialDeath(Handlers.GameHandlers.PlayerHandlers.PlayableEntity _killed, EDeathReason _deathReason)
        {
            
        }
        
        
        #endregion Player Interactions
        
        #region IMapEvents
        
        // The first index in the list will always be the registration index of the IMapEvents script.
        public void OnMapEventReceive(object[] _eventData)
        {
            // The property pattern both checks for null and binds ev, so an event that arrives
            // before OnMapLoad registers the module is dropped.
            if (eventsModule is not { } ev) return;

            ev.OnMapEventReceive(_eventData);
        }
        
        #endregion IMapEvents

        /// <summary>
        /// The base panels close first, then both popcorn UI panels; the flag is passed only to the
        /// base.
        /// </summary>
        public override void ClosePanels(bool closeAgainAfterASecond)
        {
            base.ClosePanels(closeAgainAfterASecond);
            
            makePopcornIO_1.CloseUiPanel();
            makePopcornIO_2.CloseUiPanel();
        }

        /// <summary>
        /// Litter held in a minigame survives the reset, because Litter_Clear skips pickups for
        /// which HasIO is true.
        /// </summary>
        public override void ResetIOs()
        {
            base.ResetIOs();
            
            Litter_Clear();
            MakePopcorn_IO.ResetAll();
            wheelOfEffectsIO.ResetIO();
        }
        
        public void StopAllIntercoms()
        {
            
        }
        
        /// <summary>
        /// Null players or characters are ignored quietly, while a missing visual is logged. During
        /// a concussion the given group is replaced by the concussed mixer, whatever the caller
        /// passed.
        /// </summary>
        public override void SetPlayerAudioMixerGroup(Handlers.GameHandlers.PlayerHandlers.PlayableEntity player, UnityEngine.Audio.AudioMixerGroup group)
        {
            if (player == null || player.character == null)                                     // If the player object is null
            {
                return;
            }         

            if (player.character.visual == null)                                                // If the player doesn't have a character visual
            {
                Logs.LogManager.DevLog(Logs.LogManager.DevLogState.Default,                    // Log that the player has no visual and return
                    "This players visual is null", "SetPlayerAudioMixerGroup");
                return;
            }

            // IsConcussionActive is read at the time of the call, so a caller that sets a group
            // mid-concussion still gets the muffled voice.
            player.character.visual.SetAudioMixerGroup(IsConcussionActive() ? concussedVoiceMixer : group);
        }
        
        /// <summary>
        /// Players who are disconnected are skipped. Otherwise this picks ghost ambience, the
        /// concussed mixer or the player's default group, and passes forceReset on only in the last
        /// case.
        /// </summary>
        public override void ResetPlayerAudioMixerGroup(Handlers.GameHandlers.PlayerHandlers.PlayableEntity player, bool forceReset = false)
        {
            if (player == null || player.character == null)                                     // If the player object is null
            {
                return;
            }
            
            if (player.Disconnected)                                                               // If the player is a fake player
            {
                return;
            }
            
            if (player.character.visual == null)                                                // If the player doesn't have a character visual
            {
                Logs.LogManager.DevLog(Logs.LogManager.DevLogState.Default,                    // Log that the player has no visual and return
                    "This players visual is null", "SetPlayerAudioMixerGroup");
                return;
            }
            
            // Only characters whose role is not Engineer and whose type is not PLAYER reach the
            // dead check. A dead character of type PLAYER falls through to the concussed or
            // default group.
            if (player.Role != RoleType.Engineer && player.character.type != ECharacterType.PLAYER) // If the character is not an NPC nor an engineer  
            {
                if (player.IsDead)                                                                    // If the player is dead
                {
                    player.character.visual.SetAudioMixerGroup(SettingsManager.GetMixerGroup(ESettingsMixerGroup.GhostAmbience));   // Set the ghost mixer group and return
                    return;
                }
            }

            // The default group comes from the player, not from a parameter, and the concussed
            // mixer still overrides it while a concussion is active.
            player.character.visual.SetAudioMixerGroup(IsConcussionActive() ? concussedVoiceMixer : player.GetDefaultAudioMixerGroup(), forceReset);                      // If the player is fake, set to own audio mixer group
        }

        /// <summary>
        /// Returns fresh arrays of footstep condition values: {3} while the rabbit ticket sabotage
        /// and a concussion are both active, {3, 7} with the sabotage alone, and an empty array
        /// otherwise.
        /// </summary>
        protected override int[] MapSpecificFootstepConditions()
        {
            if (IsRabbitSabotageTicketActive())
            {
                if (IsConcussionActive())
                    return new[]{ 
                        3
                    };

                return new[]{ 
                    3,  
                    7 };
            }

            return new int[0];
        }

        /// <summary>
        /// Fires the tiger animator trigger; the animator controller decides what plays and when it
        /// ends.
        /// </summary>
        public void Tiger_EatAnimation()
        {
            tigerAnimator.SetTrigger(TIGER_EAT_ANIMATION_ID);
        }
        
        #region Ticket System
        
        /// <summary>
        /// Returns true if enough local players have completed their mini-tasks
        /// </summary>
        private bool Ticket_IsTicketsEnabled()
        {
            // This overwrites the cached count with the local character's tickets field, so the
            // counter follows the character's value after each check.
            localNumberOfTickets = Game.GetLocalPlayer().character.tickets;

            // Server_GetNumberOfPlayers includes NPCs and missing players
            int cachedNumberOfPlayers = Server_GetNumberOfPlayers();
            // Get number of players who have tickets already (those who have done the minigame at least once in the round)
            int numberOfPlayersWithTickets = Game.GetAllPlayers().Where(p => p.IsPlayableCharacter() && p.character.tickets > 0).Count();

            // The cast to float stops integer division from truncating the ratio. For example, 3
            // of 8 players holding tickets gives 0.375, and it must be strictly above
            // TicketPercentageOfPlayersRequired.
            return (float) numberOfPlayersWithTickets / cachedNumberOfPlayers > TicketPercentageOfPlayersRequired;
        }
        
        /// <summary>
        /// Checks to see if any mini games were finished to show the tickets
        /// </summary>
        private void Ticket_CheckToEnableDisplay()
        {
            // The ratio is computed separately for the background and for the text, and each
            // computation also reloads localNumberOfTickets.
            ticketDisplay.background.gameObject.SetActive(Ticket_IsTicketsEnabled());
            ticketDisplay.ticketNumberText.gameObject.SetActive(Ticket_IsTicketsEnabled());
        }

        /// <summary>
        /// Sets the text from the passed count, then runs the display check, which can replace the
        /// cached value with the character's tickets.
        /// </summary>
        public void Ticket_SetPlayerTicketCount(byte _count)
        {
            localNumberOfTickets = _count;

            ticketDisplay.ticketNumberText.text = localNumberOfTickets.ToString();

            Ticket_CheckToEnableDisplay();
        }

        /// <summary>
        /// Resets number of tickets back to 0
        /// </summary>
        private void Ticket_ResetPlayerTickets()
        {
            // Zero is written to the text, then the visibility check runs as it does for any other
            // count.
            Ticket_SetPlayerTicketCount(0);
        }
        
        /// <summary>
        /// Returns the cached byte without reading the character, so its value is only as fresh as
        /// the last set or check.
        /// </summary>
        public byte Ticket_GetCurrentNumberOfLocalTickets()
        {
            return localNumberOfTickets;
        }
        
        #endregion Ticket System

        #region Rollercoaster Sabotage

        /// <summary>
        /// Master only. The rollercoaster feature's current state number decides the result:
        /// Int32.MaxValue means it was destroyed and the task fails, otherwise the next feature
        /// value is replicated with the direction flipped.
        /// </summary>
        public void SendRollercoasterSpeedUp()
        {
            if (PhotonNetwork.IsMasterClient)
            {
                if (rollercoasterFeature is { } rollercoaster)
                {
                    //Retrieves how fast the Rollercoaster is going (and setting to 0 if there is no current one its going past)
                    MapFeature currentFeature = GetMapFeatures().FirstOrDefault(f => f.Equals(rollercoaster));
                    // When no feature in the list matches, nothing happens.
                    if (currentFeature == null)
                        return;
                    
                    //Rollercoaster has been destroyed
                    if (currentFeature.currentFeatureNumberState == Int32.MaxValue)
                    {
                        //Task Failure
                        DisplayTaskFailure(ROLLERCOASTER_TASK_ID, Game.GetLocalPlayer().character);
                    }
                    else
                    {
                        // The enum is formed from the number by adding one, so a state of 2 sends
                        // the EMapFeature whose value is 3. The direction passed is the opposite
                        // of the current IsNorth.
                        FeatureReplication((EMapFeature)(currentFeature.currentFeatureNumberState + 1), 
                                            !rollercoaster.IsNorth());
                    }
                }
            }
        }
        #endregion Rollercoaster Sabotage
        
        #region Litter Sabotage
        
        /// <summary>
        /// Spawns the litter given in the specified order 
        /// </summary>
        /// <param name="spawnLocations">Every index as a location tracker</param>
        /// <param name="prefabs">Every index as what prefab to spawn</param>
        public void Litter_CreateLitter(int[] spawnLocations, int[] prefabs)
        {
            // Pairs entries by index, so prefabs must be at least as long as spawnLocations. For
            // example, ({0, 3}, {1, 1}) spawns prefab 1 at positions 0 and 3.
            for (int index = 0; index < spawnLocations.Length; index++)
            {
                Litter_CreateLitter(spawnLocations[index], prefabs[index]);
            }
        }
        /// <summary>
        /// Spawns the litter given in the specified order 
        /// </summary>
        /// <param name="litter">Contains each prefab and it's given spawn location</param>
        public void Litter_CreateLitter((byte,byte)[] litter)
        {
            // Item1 of each tuple is the position index and Item2 the prefab index; both are
            // bytes, so each is limited to 0–255.
            for (int index = 0; index < litter.Length; index++)
            {
                Litter_CreateLitter(litter[index].Item1, litter[index].Item2);
            }
        }
        
        /// <param name="litterPositionIndex">The index to place litter in</param>
        /// <param name="litterPrefabIndex">The prefab to instantiate</param>
        public void Litter_CreateLitter(int litterPositionIndex, int litterPrefabIndex)
        {
            // Out-of-range positions are ignored quietly. The prefab index gets no bounds check
            // here.
            if(!(litterPositionIndex < 0 || litterPositionIndex >= litterSpawns.Length))
            {
                var litterSpawn = litterSpawns[litterPositionIndex];
                // The spawn point's world position is read at spawn time; rotation is always
                // identity.
                var spawnPosition = new Vector3(litterSpawn.position.x, litterSpawn.position.y, litterSpawn.position.z);
                
                LitterPickup litter = Instantiate(litterPrefabs[litterPrefabIndex], spawnPosition, Quaternion.identity);
                // The two indexes are joined with no separator, so position 4 with prefab 1
                // becomes "Litter 41".
                litter.name = "Litter " + litterPositionIndex + litterPrefabIndex;
                
                // Only the master gives the pickup its location data; every client runs
                // CheckForDisable afterwards.
                if(PhotonNetwork.IsMasterClient)
                    litter.SetupLocation(litterPositionIndex, litterPrefabIndex);
                
                litter.CheckForDisable();
            }
        }
        
        /// <summary>
        /// Retrieves the fist LitterPickup that it can find in the given spawn location 
        /// </summary>
        /// <returns>First Script in the scenes of <see cref="LitterPickup"/> with the given spawn location</returns>
        public LitterPickup Litter_GetLitterInPosition(int positionIndex)
        {
            // Find the LitterPickup in the correct position
            foreach(var found in FindObjectsByType(typeof(LitterPickup), FindObjectsSortMode.None))
            {
                LitterPickup pickup = found as LitterPickup;
                if (pickup.positionIndex == positionIndex)
                    return pickup;
            }
            return null;
        }

        /// <summary>
        /// Disables the litter in the specified position
        /// </summary>
        public void Litter_DisableLitterInPosition(int positionIndex)
        {
            // Find the LitterPickup in the correct position
            foreach(var found in FindObjectsByType(typeof(LitterPickup), FindObjectsSortMode.None))
            {
                LitterPickup pickup = found as LitterPickup;
                if(pickup.positionIndex == positionIndex)
                {
                    pickup.ToggleVisual(false);
                    pickup.SetNetworkedActiveStatus(false);
                }
            }
        }

        /// <summary>
        /// Destroys all litter in the given spawn location
        /// This will not destroy litter that is being interacted with
        /// </summary>
        public void Litter_DestroyLitterInPosition(int positionIndex)
        {
            //Destroy all LitterPickups in the positionIndex
            foreach(var found in FindObjectsByType(typeof(LitterPickup), FindObjectsSortMode.None))
            {
                LitterPickup pickup = found as LitterPickup;
                if(pickup.positionIndex == positionIndex && !pickup.HasIO())
                {
                    pickup.Destroy();
                }
            }
        }

        /// <summary>
        /// Destroys all LitterPickup's not being interacted with 
        /// </summary>
        private void Litter_Clear()
        {
            //Destroy all Litter pickups not in a mini game
            foreach(var found in FindObjectsByType(typeof(LitterPickup), FindObjectsSortMode.None))
            {
                LitterPickup pickup = found as LitterPickup;
                if(!pickup.HasIO())
                {
                    pickup.Destroy();
                }
            }
        }
        #endregion Litter Sabotage

        #region Rabbit Sabotage
        
        /// <summary>
        /// Removing the listener before adding it means repeated sabotages never register
        /// Rabbit_OnEndTicketSabotage twice. The listener is attached even on clients that then
        /// return early.
        /// </summary>
        private void Rabbit_OnTicketSabotage()
        {
            ResetPlayerTaskStates.RemoveListener(Rabbit_OnEndTicketSabotage);
            ResetPlayerTaskStates.AddListener(Rabbit_OnEndTicketSabotage);

            // Clients that should not see role abilities return after hooking the listener, so
            // checkForPlayerRabbits is not started for them.
            if (!PlayerCanUseOrShouldSeeRolesAbilities(Game.GetLocalPlayer()))
                return;
            
            // The handle is overwritten without stopping any earlier coroutine it held.
            checkForPlayerRabbits = StartCoroutine(rabbitTicketSabotageTransition.CheckIfLocalPlayerIsARabbit());
        }
        
        /// <summary>
        /// Stops the rabbit check on a task-state reset; the listener itself stays attached.
        /// </summary>
        private void Rabbit_OnEndTicketSabotage()
        {
            if(checkForPlayerRabbits != null)
                StopCoroutine(checkForPlayerRabbits);
        }
        
        /// <summary>
        /// Passes through to the rabbit transition, which owns which players are being transformed.
        /// </summary>
        public void Rabbit_CollectPlayer(Handlers.GameHandlers.PlayerHandlers.PlayableEntity rabbitPlayer)
        {
            rabbitTicketSabotageTransition.CollectPlayerToTransform(rabbitPlayer);
        }
        
        /// <summary>
        /// The player ids are forwarded unchanged to the transition, which opens for them.
        /// </summary>
        public void Rabbit_OpenSabotageTransition(string[] playerIds)
        {
            rabbitTicketSabotageTransition.OpenTransition(playerIds);
        }

        public void Rabbit_CloseSabotageTransition()
        {
            rabbitTicketSabotageTransition.CloseTransition();
        }
        
        public RuntimeAnimatorController Rabbit_GetAnimatorController()
        {
            return rabbitAnimatorController;
        }
        
        public Animator Rabbit_GetTransformEffect()
        {
            return rabbitTransformEffect;
        }

        #endregion Rabbit Sabotage

        #region Wheel Of Effect Concussion

        /// <summary>
        /// Ignores invalid spins. Each effect runs on the spinner's client, except that the
        /// concussion starts only when the spinner is the master client.
        /// </summary>
        public void WheelOfEffects_OnSpinAttempt(bool validWheelSpin, EWheelEffects wheelEffect)
        {
            if (!validWheelSpin)
                return;
            
            switch (wheelEffect)
            {
                case EWheelEffects.Concussion:
                    if(PhotonNetwork.IsMasterClient)
                        WheelOfEffects_OnConcussion(false, true);
                    break;
                case EWheelEffects.GlobalParty:
                    // The party is applied locally and also sent as an RPC;
                    // WheelOfEffects_OnGlobalParty only acts on the master client, so whichever
                    // copy runs there does the work.
                    Handlers.GameHandlers.PlayerHandlers.PlayableEntity localPlayer = Game.GetLocalPlayer();
                    WheelOfEffects_OnGlobalParty(localPlayer);
                    Server.CallRPCFunction(WheelOfEffects_OnGlobalParty, localPlayer);
                    break;
                case EWheelEffects.Slime:
                    break;
                case EWheelEffects.SpeedBoost:
                    WheelOfEffects_OnSpeedBoost(Game.GetLocalPlayer());
                    break;
                case EWheelEffects.GainTickets:
                    // The host is named as the giver and the local player as the receiver, with
                    // WheelOfEffects_TicketsBonusAmount tickets.
                    AddTicketsToPlayers(Game.GetHostPlayer(), Game.GetLocalPlayer(), WheelOfEffects_TicketsBonusAmount);
                    break;
                case EWheelEffects.Teleport:
                    WheelOfEffects_TeleportEffect(Game.GetLocalPlayer());
                    break;
            }
            
        }
        
        /// <summary>
        /// Only the interactable flag on the wheel's drag-and-drop component changes here.
        /// </summary>
        public void WheelOfEffects_SetInteractable(bool interactable)
        {
            wheelOfEffectsInteractable.interactable = interactable;
        }
        
        /// <summary>
        /// Starts a concussion through the toggle. Passing instant as true turns the vignette off
        /// at once. applyAudioEffect is not passed on; the audio is always changed.
        /// </summary>
        public void WheelOfEffects_OnConcussion(bool instant, bool applyAudioEffect)
        {
            WheelOfEffects_ToggleConcussionEffect(true, instant);
        }
        
        /// <summary>
        /// The default false fades the vignette out over the usual duration. It then calls the
        /// cosmetic update with false on every PlayerController.
        /// </summary>
        public void WheelOfEffects_ConcussionOver(bool endRound = false)
        {
            WheelOfEffects_ToggleConcussionEffect(false, endRound);
            WheelOfEffects_ConcussionPlayerCosmetics(false);
        }
        
        /// <summary>
        /// Sets all living players to a concussed voice,
        /// and resets the voice of everyone else  
        /// </summary>
        private void WheelOfEffects_SetConcussedAudioMixer()
        {
            // Resets the cutoff to 800 before the fade restarts, so every new concussion begins
            // fully muffled.
            concussedVoiceMixer.audioMixer.SetFloat(CONCUSSED_CUT_OFF_FREQ_ID, CONCUSSED_CUT_OFF_FREQ_DEFAULT);
            
            if(fadeConcussedAudio is {})
                StopCoroutine(fadeConcussedAudio);
            fadeConcussedAudio = StartCoroutine(WheelOfEffects_FadeConcussedAudio());
            
            // Living players get the concussed mixer through SetPlayerAudioMixerGroup. Dead
            // players go through ResetPlayerAudioMixerGroup, which gives ghost ambience where the
            // role and type checks allow.
            foreach(Handlers.GameHandlers.PlayerHandlers.PlayableEntity player in Game.GetAllPlayers())
            {
                if (player.IsAlive)                                                           // If player is alive
                {
                    SetPlayerAudioMixerGroup(player, player.GetDefaultAudioMixerGroup());
                }
                else
                {
                    ResetPlayerAudioMixerGroup(player);
                }
            }
        }

        /// <summary>
        /// Fades the voice audio to simulate the concussion's ear ringing
        /// </summary>
        private System.Collections.IEnumerator WheelOfEffects_FadeConcussedAudio()
        {
            // The loop runs only while the parameter can be read, and raises the cutoff by 0.2
            // percent per frame.
            while(concussedVoiceMixer.audioMixer.GetFloat(CONCUSSED_CUT_OFF_FREQ_ID, out float frequency))
            {
                if (frequency >= CONCUSSED_CUT_OFF_MAX)
                {
                    break;
                }
                // The clamp keeps the last step from passing 22000; the next iteration then sees
                // the maximum and breaks.
                frequency = Mathf.Clamp(frequency * CONCUSSED_CUT_OFF_INCREASE_CONSTANT, 0, CONCUSSED_CUT_OFF_MAX);
                concussedVoiceMixer.audioMixer.SetFloat(CONCUSSED_CUT_OFF_FREQ_ID, frequency);
                yield return null;
            }
        }

        private void WheelOfEffects_RemoveConcussedAudio()
        {
            // Setting the cutoff to the maximum stops the low-pass from muffling voices.
            concussedVoiceMixer.audioMixer.SetFloat(CONCUSSED_CUT_OFF_FREQ_ID, CONCUSSED_CUT_OFF_MAX);
        }
        
        
        /// <summary>
        /// Sets all player voices back to normal
        /// </summary>
        private void WheelOfEffects_ResetConcussedAudioMixer()
        {
            // The same checks as ResetPlayerAudioMixerGroup, applied to all players, except that
            // the concussed mixer is never chosen, so voices go back even if IsConcussionActive
            // still reports true.
            WheelOfEffects_RemoveConcussedAudio();
            
            foreach (Handlers.GameHandlers.PlayerHandlers.PlayableEntity player in Game.GetAllPlayers())
            {        
                if (player == null || player.character == null)                                     
                {
                    continue;
                }
                
                if (player.Disconnected)                                                               
                {
                    continue;
                }
                
                if (player.character.visual == null)
                {
                    Logs.LogManager.DevLog(Logs.LogManager.DevLogState.Default,                     // Log that the player has no visual and skip
                        "This players visual is null", "SetPlayerAudioMixerGroup");
                    continue;
                }
                
                if (player.Role != RoleType.Engineer && player.character.type != ECharacterType.PLAYER)
                {
                    if (player.IsDead)                                                            // If the player is dead
                    {
                        player.character.visual.SetAudioMixerGroup(SettingsManager.GetMixerGroup(ESettingsMixerGroup.GhostAmbience));   // Set the ghost mixer group and skip
                        continue;
                    }
                }
                
                player.character.visual.SetAudioMixerGroup(player.GetDefaultAudioMixerGroup());     // If the player is fake, set to own audio mixer group
            }
        }

        /// <param name="_enabled">Whether the effect is enabled or disabled</param>
        private void WheelOfEffects_ToggleConcussionEffect(bool _enabled, bool _instant = false)
        {
            // Any earlier vignette fade is stopped first, whether the effect is being turned on or
            // off.
            if(concussionVolumeLerp is {})
                StopCoroutine(concussionVolumeLerp);

            if (_enabled)
            {
                WheelOfEffects_SetConcussedAudioMixer();
                concussionVignette.active = true;
                // The vignette starts at the minimum intensity of 0.7. Without _instant, the
                // zoom-out then moves it toward 1.
                concussionVignette.intensity.value = CONCUSSION_VIGNETTE_MIN_INTENSITY;
            }
            else
            {
                WheelOfEffects_ResetConcussedAudioMixer();
            }

            // The instant path leaves the vignette at its maximum and inactive, both when enabling
            // and when disabling, so no fade coroutine is started.
            if (_instant)
            {
                concussionVignette.intensity.value = CONCUSSION_VIGNETTE_MAX_INTENSITY;
                concussionVignette.active = false;
                return;
            }
            
            concussionVolumeLerp = StartCoroutine(WheelOfEffects_ZoomOutConcussionVignette());
        }

        /// <param name="_enabled">Whether the concussion is enabled or disabled</param>
        private void WheelOfEffects_ConcussionPlayerCosmetics(bool _enabled)
        {
            // Every PlayerController in the scene is updated, not only the local one. Null casts
            // are skipped.
            foreach(var found in FindObjectsByType(typeof(Handlers.GameHandlers.PlayerHandlers.PlayerController), FindObjectsSortMode.None))
            {
                Handlers.GameHandlers.PlayerHandlers.PlayerController player = found as Handlers.GameHandlers.PlayerHandlers.PlayerController;
                if (player == null)
                    continue;
                
                #pragma warning disable CS0612 // Type or member is obsolete
                // The hide flag is the inverse of _enabled; the existing call passes false, so
                // true is sent here.
                player.HideCosmetic(EHideableCosmeticType.FirstPersonItem, (byte)EHideIdOfCosmetic.FirstPersonItem, !_enabled);
                #pragma warning restore CS0612 // Type or member is obsolete
            }
        }
        
        /// <summary>
        /// Wraps IsConcussionActive; the concussion state is not held in any field of this class.
        /// </summary>
        public bool WheelOfEffects_IsConcussed()
        {
            return IsConcussionActive();
        }
        
        /// <summary>
        /// Tweens the concussion vignette out over a given period of time
        /// </summary>
        private System.Collections.IEnumerator WheelOfEffects_ZoomOutConcussionVignette()
        {
            // The intensity rises from 0.7 by a difference of 0.3, scaled by elapsed time over 2
            // seconds. At time 1 the step is 0.5, giving 0.85.
            float intensityDifference = CONCUSSION_VIGNETTE_MAX_INTENSITY - CONCUSSION_VIGNETTE_MIN_INTENSITY;
            float time = 0;
            while (time < CONCUSSION_VIGNETTE_DURATION)
            {
                time += Time.deltaTime;
                // For positive time the step is time / 2 because the duration is 2, so the Min
                // keeps that. The last frame can push the step a little past 1 before the loop
                // ends.
                float step = Mathf.Min(time / CONCUSSION_VIGNETTE_DURATION, time);
                concussionVignette.intensity.value = CONCUSSION_VIGNETTE_MIN_INTENSITY + (intensityDifference * step);
                yield return null;
            }
            // After the loop the exact maximum is written and the vignette is turned off, whatever
            // the last frame's value was.
            concussionVignette.intensity.value = CONCUSSION_VIGNETTE_MAX_INTENSITY;
            concussionVignette.active = false;
        }
        #endregion Wheel Concussion

        #region Global Party

        /// <summary>
        /// Master only. A player is added once, and only if alive and of type PLAYER. Popcorn
        /// replication is turned on, then the player's reference data is replicated under
        /// EMapFeature.None.
        /// </summary>
        public void WheelOfEffects_OnGlobalParty(Handlers.GameHandlers.PlayerHandlers.PlayableEntity partiedPlayer)
        {
            if (PhotonNetwork.IsMasterClient)
            {
                if(!partiedPlayers.Contains(partiedPlayer) && partiedPlayer.IsAlive && partiedPlayer.characterType == ECharacterType.PLAYER)
                {
                    FeatureReplication(EMapFeature.PopcornMaker, true);

                    // An EntityReference is stored instead of the entity; FormManyData gives the
                    // payload sent with the replication.
                    var partyReference = new Handlers.GameHandlers.PlayerHandlers.EntityReference(partiedPlayer);
                    
                    partiedPlayers.Add(partyReference);
                    FeatureReplication(EMapFeature.None, true, partyReference.FormManyData());
                }
            }
        }

        /// <summary>
        /// Kicks a player out of the party
        /// </summary>
        public void WheelOfEffects_OnGlobalPartyRemove(Handlers.GameHandlers.PlayerHandlers.PlayableEntity partiedPlayer)
        {
            // Master only. The entity is removed from the list, and its single reference is
            // replicated with the flag set to false under EMapFeature.None.
            if (PhotonNetwork.IsMasterClient)
            {
                if(partiedPlayers.Contains(partiedPlayer))
                {
                    partiedPlayers.Remove(partiedPlayer);
                    FeatureReplication(EMapFeature.None, false, new object[] { partiedPlayer.GetEntityReference().FormOneData()});
                }
            }
        }
        #endregion

        #region Speed Boost

        /// <summary>
        /// Runs on the client that spun. Before adding the reset listener it removes it, so the
        /// listener is never registered twice.
        /// </summary>
        public void WheelOfEffects_OnSpeedBoost(Handlers.GameHandlers.PlayerHandlers.PlayableEntity effectObtainer)
        {
            isBoosted = true;
            ResetPlayerTaskStates.RemoveListener(WheelOfEffects_ResetSpeedBoost);
            ResetPlayerTaskStates.AddListener(WheelOfEffects_ResetSpeedBoost);

            GlobalAnimation anim = null;
            
            if(effectObtainer.character is {} && effectObtainer.character.visual is {})
                anim = effectObtainer.character.visual.animation;

            // The switch time is half the slide duration, divided by the base movement speed when
            // one can be read. For example, a duration of 1 and a speed of 2 give 0.25 seconds.
            float switchTime =  GlobalAnimationSetting.SLIDE_TIME_DURATION/2;
            if (anim is {} && anim.entityManager is {})
                switchTime /= anim.entityManager.Movement.GetBaseMovementSpeed();
            
            // Two server timers call Server_FeatureReplicationRPCE with EMapFeature.None: one with
            // -1 and true, one with Server_BoostTimeDuration and false, both using the switch
            // time.
            GameTimer.StartNewServerTimer(-1, Server_FeatureReplicationRPCE, switchTime, null, false,
                EMapFeature.None, true);
                        
            GameTimer.StartNewServerTimer(Server_BoostTimeDuration, Server_FeatureReplicationRPCE, switchTime, null, false,
                EMapFeature.None, false);
        }

        /// <summary>
        /// The obtainer argument is not used; the reset always works on the local player's
        /// animation.
        /// </summary>
        public void WheelOfEffects_SpeedBoostOver(Handlers.GameHandlers.PlayerHandlers.PlayableEntity effectObtainer)
        {
            WheelOfEffects_ResetSpeedBoost();
        }
        
        /// <summary>
        /// Resets speed boost if in effect and removes the callback listener
        /// </summary>
        private void WheelOfEffects_ResetSpeedBoost()
        {
            // isBoosted makes the reset run once per boost; later calls return at once.
            if(!isBoosted)
                return;

            isBoosted = false;
            
            if(ResetPlayerTaskStates is {})
                ResetPlayerTaskStates.RemoveListener(WheelOfEffects_ResetSpeedBoost);

            // A local player still in the Sliding state is set back to None, but only if the
            // animation exists and its body is active and enabled.
            if (Game.GetLocalPlayer().character.visual.animation is {} anim)
            {
                if (anim.entityManager.Body.isActiveAndEnabled)
                {
                    GlobalAnimation.PlayerState state = anim.status;
                    if(anim.status == GlobalAnimation.PlayerState.Sliding)
                        anim.status = GlobalAnimation.PlayerState.None;
                }
            }
        }
        
        public bool WheelOfEffects_IsBoosted()
        {
            return isBoosted;
        }
        #endregion
        
        #region Teleport

        /// <summary>
        /// The destination is chosen uniformly from startGameRandomSpawnPositions. With 5 spawns
        /// Random.Range(0, 5) picks indexes 0–4. Without spawn points the player stays in place
        /// after the wheel poof.
        /// </summary>
        public void WheelOfEffects_TeleportEffect(Handlers.GameHandlers.PlayerHandlers.PlayableEntity effectObtainer)
        {
            // A poof at the wheel, and the player lands at one of the map's random spawns, with a poof there too.
            if (effectObtainer == null)
                return;
            if (teleportPoofPrefab != null && teleportPoofWheelLocation != null)
                Instantiate(teleportPoofPrefab, teleportPoofWheelLocation.position, Quaternion.identity);
            if (startGameRandomSpawnPositions == null || startGameRandomSpawnPositions.Length == 0)
                return;
            // Only the transform's position is set directly, so any physics or networked position
            // code is not called from here.
            effectObtainer.transform.position = startGameRandomSpawnPositions[UnityEngine.Random.Range(0, startGameRandomSpawnPositions.Length)].position;
            if (teleportPoofPrefab != null)
                Instantiate(teleportPoofPrefab, effectObtainer.transform.position, Quaternion.identity);
        }
        #endregion Teleport
        
        #region Corpse Splatter
        
        /// <summary>
        /// Returns the serialized prefab used for corpse splatter, as the IMapHasCorpseSplatter
        /// interface requires.
        /// </summary>
        public Handlers.GameHandlers.BodyHandler GetSplatterCorpsePrefab()
        {
            return corpseSplatterPrefab;
        }
        
        #endregion
        
        #region Map Map Features

        /// <summary>
        /// A new array is built on each call. All nine rollercoaster speed entries share
        /// rollercoasterFeature, and the popcorn entry carries PopcornMachine.StartParty as its
        /// callback.
        /// </summary>
        public MapFeature[] GetMapFeatures()
        {
            return new MapFeature[] 
                { 
                    //Stove
                    new MapFeature(EMapFeature.StoveOn,  true, int.MaxValue),
                    new MapFeature(EMapFeature.GolemStoveAboveBounce, true, int.MaxValue),
                    new MapFeature(EMapFeature.GolemStoveBelowBounce, true, int.MaxValue),
                    
                    //Popcorn
                    new MapFeature(EMapFeature.PopcornMaker, PopcornMachine.StartParty, Int32.MaxValue),

                    //Glitch Feature
                    new MapFeature(EMapFeature.MichaelGlitch, Int32.MaxValue),
                    
                    //Electrical Feature
                    new MapFeature(EMapFeature.RollercoasterStart, SabotageElectrical_TurnOff),
                    new MapFeature(EMapFeature.RollercoasterStop, SabotageElectrical_TurnOn),
                    
                    //Rollercoaster FOrward
                    new MapFeature(EMapFeature.RollercoasterSpeed0, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterSpeed1, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterSpeed2, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterSpeed3, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterSpeed4, Int32.MaxValue, rollercoasterFeature),
                    
                    //Rollercoaster Reverse
                    new MapFeature(EMapFeature.RollercoasterReverseSpeed1, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterReverseSpeed2, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterReverseSpeed3, Int32.MaxValue, rollercoasterFeature),
                    new MapFeature(EMapFeature.RollercoasterReverseSpeed4, Int32.MaxValue, rollercoasterFeature),
                };
        }
        
        /// <summary>
        /// Per-client reaction when a feature turns on. Popcorn starts a party only on the master,
        /// while every speed value sets the rollercoaster sound on all clients.
        /// </summary>
        public void FeatureEnable(EMapFeature _feature)
        {
            switch (_feature)
            {
                case EMapFeature.StoveOn:
                    break;

                case EMapFeature.GolemStoveAboveBounce:
                    break;
                
                case EMapFeature.GolemStoveBelowBounce:
                    break;
                
                case EMapFeature.PopcornMaker:
                    if (PhotonNetwork.IsMasterClient)
                        PopcornMachine.StartParty();
                    break;
                
                case EMapFeature.MichaelGlitch:
                    break;
                
                case EMapFeature.RollercoasterStart:
                    break;
                
                case EMapFeature.RollercoasterSpeed0:
                    // Speed 0 uses the default of 1, so it sounds the same as speed 1.
                    rollercoasterFeature.SetNorthSound(ROLLERCOASTER_DEFAULT_SPEED);
                    break;
                
                case EMapFeature.RollercoasterSpeed1:
                    rollercoasterFeature.SetNorthSound(1);
                    break;
                
                case EMapFeature.RollercoasterSpeed2:
                    rollercoasterFeature.SetNorthSound(2);
                    break;
                
                case EMapFeature.RollercoasterSpeed3:
                    rollercoasterFeature.SetNorthSound(3);
                    break;
                
                case EMapFeature.RollercoasterSpeed4:
                    rollercoasterFeature.SetNorthSound(4);
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed1:
                    // Reverse speeds use ReverseSetNorthSound with their number from 1 to 4; there
                    // is no reverse speed 0.
                    rollercoasterFeature.ReverseSetNorthSound(1);
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed2:
                    rollercoasterFeature.ReverseSetNorthSound(2);
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed3:
                    rollercoasterFeature.ReverseSetNorthSound(3);
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed4:
                    rollercoasterFeature.ReverseSetNorthSound(4);
                    break;
            }
        }
        /// <summary>
        /// Every forward or reverse speed value disables the whole rollercoaster feature. Popcorn
        /// stops its party only on the master.
        /// </summary>
        public void FeatureDisable(EMapFeature _feature)
        {
            switch (_feature)
            {
                case EMapFeature.StoveOn:
                    break;

                case EMapFeature.GolemStoveAboveBounce:
                    break;
                
                case EMapFeature.GolemStoveBelowBounce:
                    break;
                
                case EMapFeature.PopcornMaker:
                    if (PhotonNetwork.IsMasterClient)
                        PopcornMachine.StopParty();
                    break;
                
                case EMapFeature.MichaelGlitch:
                    break;
                
                case EMapFeature.RollercoasterStart:
                    break;
                
                case EMapFeature.RollercoasterSpeed0:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterSpeed1:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterSpeed2:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterSpeed3:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterSpeed4:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed1:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed2:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed3:
                    rollercoasterFeature.Disable();
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed4:
                    rollercoasterFeature.Disable();
                    break;
            }
        }
        /// <summary>
        /// Applies replicated state. For popcorn, nothing happens while partiedPlayers is empty.
        /// For RollercoasterSpeed0, the bool is the wanted north direction, and the rollercoaster
        /// moves only when it differs from the current one.
        /// </summary>
        public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
        {
            switch (_feature)
            {
                case EMapFeature.StoveOn:
                    break;

                case EMapFeature.GolemStoveAboveBounce:
                    break;
                
                case EMapFeature.GolemStoveBelowBounce:
                    break;
                
                case EMapFeature.PopcornMaker:
                    if (partiedPlayers.Count == 0)
                        return;
                    
                    if (_isEnabled)
                    {
                        // Called on the array of found PopcornMachine objects, so every machine in
                        // the scene is reset together.
                        FindObjectsByType(typeof(PopcornMachine), FindObjectsSortMode.None).ResetInteractable();
                    }
                    else
                    {
                        if (partiedPlayers.Count > 0)
                            return;
                        
                        FindObjectsByType(typeof(PopcornMachine), FindObjectsSortMode.None).ToggleInteractable(false);
                    }
                    
                    break;
                
                case EMapFeature.MichaelGlitch:
                    break;
                
                case EMapFeature.RollercoasterStart:
                    break;
                
                case EMapFeature.RollercoasterSpeed0:
                    // With OnMapStart passing true, a rollercoaster that is already north is left
                    // alone, and one facing the other way is moved north.
                    if (rollercoasterFeature.IsNorth() != _isEnabled)
                        rollercoasterFeature.MoveRollercoaster(_isEnabled);
                    break;
                
                case EMapFeature.RollercoasterSpeed1:
                    break;
                
                case EMapFeature.RollercoasterSpeed2:
                    break;
                
                case EMapFeature.RollercoasterSpeed3:
                    break;
                
                case EMapFeature.RollercoasterSpeed4:
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed1:
                    break;

                case EMapFeature.RollercoasterReverseSpeed2:
                    break;
                 
                case EMapFeature.RollercoasterReverseSpeed3:
                    break;
                
                case EMapFeature.RollercoasterReverseSpeed4:
                    break;
            }
        }
        
        #endregion Map Map Features

        #region Roofs
        /// <summary>
        /// Returns the serialized handler directly; it is null if none was assigned in the
        /// inspector.
        /// </summary>
        public Handlers.GameHandlers.RoofHandler GetRoofs()
        {
            return roofHandler;
        }
        #endregion Roofs
        
        #region Simple Roofs
        public SimpleRoofHandler GetSimpleRoofs()
        {
            return simpleRoofHandler;
        }
        #endregion Simple Roofs
        
        #region Intercom
        public IntercomHandler GetIntercom()
        {
            return intercomHandler;
        }
        #endregion
        
        /// <summary>
        /// The same component that GetMapFeatures attaches to each rollercoaster entry.
        /// </summary>
        public RollercoasterMapFeature GetRollercoasterFeature()
        {
            return rollercoasterFeature;
        }
        
        #region Sounds
        
        /// <summary>
        /// This map's meeting sounds all use the Party sound set; the three meeting getters return
        /// fixed values.
        /// </summary>
        public ESoundSFX GetMeetingSound()
        {
            return ESoundSFX.Party_Meeting_Start;
        }

        public ESoundSFX GetMeetingRecordScratchSound()
        {
            return ESoundSFX.Party_Meeting_Record_Scratch;
        }

        public ESoundSFX GetMeetingVotedSound()
        {
            return ESoundSFX.Party_Meeting_Voted;
        }
        
        public override ESoundSFX GetTaskCompleteSound()
        {
            return ESoundSFX.Party_Task_Complete;
        }

        public override ESoundSFX GetTaskFailSound()
        {
            return ESoundSFX.Party_Task_Fail;
        }

        public override ESoundSFX GetEjectionTextSound()
        {
            return ESoundSFX.Party_Ejection_Text;
        }
        
        /// <summary>
        /// Exclusive upper bound for the prefab index given to Litter_CreateLitter.
        /// </summary>
        public int GetNumberOfLitterPrefabs()
        {
            return litterPrefabs.Length;
        }
        
        /// <summary>
        /// Exclusive upper bound for litter position indexes; larger positions are ignored by
        /// Litter_CreateLitter.
        /// </summary>
        public int GetNumberOfLitterPositions()
        {
            return litterSpawns.Length;
        }
        
        public override ESoundSFX GetEmergencyMeetingSound()
        {
            return ESoundSFX.Party_Emergency_Start;
        }

        public override ESoundSFX GetEmergencySoundLoop()
        {
            return ESoundSFX.Party_Emergency_Loop;
        }
        
        //On Intercom
        public override ESoundSFX GetLightsOnSound()
        {
            // Each lights sound getter returns a fixed Party effect, with one value for lights on
            // and one for lights off.
            return ESoundSFX.Party_Lights_On;
        }

        //On Intercom
        public override ESoundSFX GetLightsOffSound()
        {
            return ESoundSFX.Party_Lights_Off;
        }
        #endregion
    }
}
