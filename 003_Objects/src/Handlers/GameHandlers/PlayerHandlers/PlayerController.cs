/*
 * Drives one networked player character. Spawn registers it in the static PlayerControllers map
 * under its owner's user id, marks it as local or remote, and sets its name, layer, labels and
 * cosmetics; Despawn removes it again. Each frame Update shows or hides the deadman interaction by
 * distance. Each physics step FixedUpdate moves the rigidbody, sets the running animation from how
 * far the transform moved since the last step, and eases the walking audio pitch. Voice state
 * lives in public fields, and speaker volume is scaled by distance to the local controller. Static
 * helpers sort players by Photon actor number and find a player by user id or actor number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using Photon.Realtime;
using Photon.Voice.PUN;
using Photon.Voice.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using AOT;
using Cinemachine;
using Coffee.UIExtensions;
using Photon.Voice;
using Managers.GameManagers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController : PlayableEntity
    {
        /// <summary>
        /// Shared by all instances and keyed by the owner's user id. Spawn fills it and Despawn
        /// empties it. Lookups, sorting, counts and normalized indices all read this map.
        /// </summary>
        public static readonly Dictionary<string, PlayerController> PlayerControllers = new();
        
        [Separator("Player Controller", true)]
        [Header("Colliders")]
        [SerializeField] private Collider2D roomCollider;
        [SerializeField] protected PlayerTriggerCollider playerTriggerCollider;

        [Header("Handlers and Components")]
        public Speaker speaker;
        public AudioSource photonAudioSource;

        [Header("Voice")] 
        public byte interestGroup;
        public bool isTransmitting;
        public bool noMicMode;
        public bool fadingVoice;
        public bool disconnectedFromVoice;
        public float originalVolume;
        public bool micBlocked;
        public bool micMuted;
        public List<string> mutedPlayers;
        public List<string> micBlockedPlayers;
        public bool isTestingMic;
        public bool isSuperSpeaker;
        public bool isSuperListener;

        [Header("Photon")]
        protected int actorNumber;
        /// <summary>
        /// Starts as NotReady and is read and written only through the ReadyState override.
        /// </summary>
        protected EReadyState readyState = EReadyState.NotReady;
        
        /// <summary>
        /// Position at the end of the previous physics step. FixedUpdate, RunSFX and TeleportTo
        /// compare against it to decide whether the player is running.
        /// </summary>
        private Vector3 oldTransformPosition;
        /// <summary>
        /// Footstep timing state used by RunSFX: seconds of continuous movement, whether the
        /// opening step is still due, the cooldown between later steps, and when the opening step
        /// started.
        /// </summary>
        private float runTime;
        private bool firstStep = true;
        private float stepCoolDown = 0;
        private float firstStepStartTime;
        /// <summary>
        /// Movement of more than 0.01 world units between two physics steps counts as running.
        /// </summary>
        public const float IS_RUNNING_THRESHOLD = 0.01f;
        public static string cachedSpectatorInfo;

        public enum EReadyState
        {
            NotReady = 0,
            Ready = 1,
            Spectator = 2,
        }

        /// <summary>
        /// Builds a new dictionary from the map, ordered by ActorNumber, and leaves the static map
        /// unchanged. SortedPlayersByActorNumber gives the same order as a list.
        /// </summary>
        public static Dictionary<string, PlayerController> SortedPlayersByNumber()
        {
            Dictionary<string, PlayerController> playerControllers = PlayerController.PlayerControllers.OrderBy(x => x.Value.ActorNumber).ToDictionary(x => x.Key, x => x.Value);
            return playerControllers;
        }

        /// <summary>
        /// Returns 0 until a game handler exists; after that it returns the number of registered
        /// controllers.
        /// </summary>
        public static int GetPlayerCount(bool includeSpectators)
        {
            if (GameManager.Instance.gameHandler == null)
                return 0;

            return PlayerController.PlayerControllers.Count;
        }

        public Collider2D RoomCollider => roomCollider;
        
        public PlayerTriggerCollider PlayerTriggerCollider => playerTriggerCollider;

        public int ActorNumber => actorNumber;
        
        /// <summary>
        /// Reports whether this client is the Photon master client, not whether this player's owner
        /// is.
        /// </summary>
        public bool isMasterClient => PhotonNetwork.IsMasterClient;

        public override EReadyState ReadyState
        {
            get => readyState;
            set => readyState = value;
        }
        
        /// <summary>
        /// Both conditions are needed: the Ready state and the data's FirstReady flag. A Spectator
        /// never counts as ready.
        /// </summary>
        public override bool isReady()
        {
            return ReadyState == EReadyState.Ready && Data.FirstReady;
        }
        
        /// <summary>
        /// Returns false; Spawn adds the player to PlayableEntities directly.
        /// </summary>
        protected override bool AddEntityToPlayableList => false;

        /// <summary>
        /// Every client records the owner's actorNumber. Sorting and normalized indices depend on this value.
        /// </summary>
        public override void Spawn()
        {
            actorNumber = photonView.OwnerActorNr;
            // Only the owner's instance becomes LocalPlayer's controller. It joins voice interest
            // groups and enables its speaker only if the voice client is already connected.
            if (photonView.IsMine)
            {
                LocalPlayer.Instance.controller = this;
                if (PhotonVoiceNetwork.Instance.VoiceClient.Connected)
                {
                    SetupInterestGroups();
                    speaker.enabled = true;
                }
            }

            transform.localScale = Vector3.one;
            
            // The entity goes by its owner's user id. Dictionary.Add throws if this user id is
            // already registered, so Despawn must run before a respawn.
            id = photonView.Owner.UserId;
            Nickname = photonView.Owner.NickName;
            // Both maps use Add, which throws on a duplicate key. EntityReferences uses the
            // indexer, so an existing entry is overwritten.
            PlayerControllers.Add(Data.UserId, this);
            PlayableEntities.Add(UserID, this);
            EntityReferences[UserID] = new EntityReference(this);
            render.enabled = false;
            // A locally authorised player takes the local name and the Player layer and becomes
            // LocalPlayerController. Its tag shows NONE instead of its role.
            if (IsLocallyAuthorised())
            {
                name = "SmartPlayer: <Local>";
                gameObject.layer = GlobalLayers.Player;
                transform.localScale = Vector3.one;
                
                LocalPlayerController = this;
                IsLocal = true;
                usernameLabel.text = Data.Name;

                playerTag.SetLabel(ERole.NONE.ToString());
            }
            else
            {
                name = "SmartPlayer: " + Data.Name;
                // A remote player goes on the ConnectedPlayer layer only when this client is
                // master; on other clients it uses the Player layer.
                gameObject.layer = isMasterClient ? GlobalLayers.ConnectedPlayer : GlobalLayers.Player;
                usernameLabel.text = Data.NetworkUsername;

                playerTag.SetLabel(Role.ToString());
            }
            // Cosmetics are read from the owner's Photon custom properties, so every client
            // dresses this player the same way.
            WearCosmetics(photonView.Owner.CustomProperties, true);
        }
        
        public override void OnStartGame()
        {
            base.OnStartGame();
            // A player held (spawned outside a lobby, or by an emergency call) moves once the game starts.
            AllowMovement();
        }

        public override void Despawn()
        {
            Debug.Log($"[ROOM] [PLAYER](<{name}> despawned!");
            
            // Removing the user id here lets a later Spawn for the same user Add it again. The
            // entity is then passed to the player handler's RemoveEntity.
            PlayerControllers.Remove(Data.UserId);
            
            // Remove if entity
            GameManager.Instance.gameHandler.PlayerHandler.RemoveEntity(this);

            // If the despawning player was the local controller, another locally authorised
            // PlayerController in the scene takes its place, or null if there is none.
            if (this == LocalPlayerController)
            {
                LocalPlayerController = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault(x => x != this && x.IsLocallyAuthorised());
            }
        }

        protected override void HandleEntityListCollision()
        {
            //Unregister user from real time player game events
            RealTimeEntityHandler.Instance.UnregisterCurrentUser(this);
            // Real-time events are unregistered on every client, but the base collision handling
            // runs only on the owner.
            if (photonView.IsMine)
            {
                Debug.Log("Destroying local in usermanager");
                base.HandleEntityListCollision();
            }
        }
        
        public override void ResetRoundEntity()
        {
            base.ResetRoundEntity();
            
            // Naming
            GameManager.SetGameObjectName(gameObject, $"SFX Player <{CurrentRole}> UID: {Data.UserId}");
        }

        protected void Awake()
        {
            // Only the owner's controller holds the primary recorder; a remote player's waking
            // later leaves it be.
            if (IsMine)
                PhotonVoiceNetwork.Instance.PrimaryRecorder = GetComponent<Recorder>();
        }
        
        protected virtual void Start()
        {
            // The zeroed local position is recorded as the map spawn default before anything reads
            // it.
            transform.localPosition = Vector3.zero;
            MapSpawnDefaultLocation = transform.localPosition;
            
            // When a networked object matches this user id, movement is stopped and the current
            // local position is stored as the last location.
            if (NetworkedPhotonObject.MatchNetworkObject(Data.UserId))
            {
                 ShouldStopMovement();
               
                // Register last location
                PlayerData.lastLocation = new Point(transform.localPosition, Vector2.one);
            }
            
            // In Lobby
            if (InLobby)
            {
                 // In the lobby the trigger collider shrinks to a 0.5 by 0.5 box, so only players
                 // standing close by are inside it.
                 float chatRadius = 0.5f;
                
                // Surrounding interactions
                PlayerTriggerCollider.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(chatRadius, chatRadius);
            }
            else
            {
                // Outside the lobby, the first controller to start fills LocalPlayerController if
                // Spawn has not already set it.
                if (LocalPlayerController == null)
                {
                    LocalPlayerController = this;
                }
            }

            // Initialize pseudo parent to keep track of position
            pseudoParent.gameObject.transform.localPosition = GameManager.GetUIScaledPosition(transform.position);
            
            // Take players out of the world space and parent to Canvas
            GameObject _pseudoParent = new GameObject();
            // The old pseudoParent's position is set first. It is then replaced by a new
            // RectTransform object placed under the object tagged ControllerUIParent, and that tag
            // must exist in the scene.
            _pseudoParent.name = "PlayerNamePsuedoParent";

            // Sets the pseudoParenChat bubble to a ui gameobject
            _pseudoParent.AddComponent<RectTransform>();
            SetIsUI();
            _pseudoParent.transform.SetParent(GameObject.FindGameObjectWithTag("ControllerUIParent").transform);
            pseudoParent = _pseudoParent;
            
            // SetUp-Ready Check
            ReadyCheckLogicSetup();
        }

        protected override void Update()
        {
            base.Update();
            
            // Visibility is switched only while in game.
            if (InGame)
                SwitchVisibilityForPlayer();

            // The deadman prompt is hidden, and the rest of Update skipped, for players not near
            // the local one, for the local player itself, or when no DeadmanController exists.
            if (!LocalPlayer.Instance.IsPlayerControllerNearby(ActorNumber) || this == LocalPlayerController || DeadmanController.Instance == null)
            {
                deadmanInteraction.gameObject.SetActive(false);
                return;
            }

            float distance = Vector2.Distance(DeadmanController.Instance.transform.position,
                transform.position);
            
            // The prompt shows only within INTERACT_DISTANCE of the deadman and while its Radius
            // is at most MAX_RADIUS.
            deadmanInteraction.gameObject.SetActive(distance <= DeadmanController.INTERACT_DISTANCE &&
                                                    DeadmanController.Radius <= DeadmanController.MAX_RADIUS);
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
        }
        
        protected override void FixedUpdate()
        {
            base.FixedUpdate();


            // MovePosition moves the body by direction times MovementSpeed times the step length,
            // so physics collisions still apply. Inside FixedUpdate, Time.deltaTime equals the
            // fixed step: at speed 2 and a 0.02 s step, a unit direction moves 0.04 units.
            if (!isMovementStopped())
            {
                Vector2 position = rigidbody2d.position;
                position = position + characterizedMovement() * MovementSpeed * Time.deltaTime;
                rigidbody2d.MovePosition(position);
            }

            // The player counts as running while the package handler is shuffling or the transform
            // moved more than 0.01 units since the last step. Because transform positions are
            // compared, any other change to the transform also counts as a move.
            bool shouldBeRunning = (PackageHandler.Instance && PackageHandler.Instance.IsShuffling) || Vector3.Distance(oldTransformPosition, transform.position) > IS_RUNNING_THRESHOLD;

            anim.SetBool("IsRunning", shouldBeRunning);
            if (shouldBeRunning)
            {
                    // Pitch eases toward 1 while running and 0.8 while still, closing a quarter of
                    // the fixed step's share of the gap each step (0.5% of the gap at 0.02 s), and
                    // snaps to the target once approximately equal.
                    walkingAudioSource.pitch = Mathf.Approximately(walkingAudioSource.pitch, 1f) ? 1 : Mathf.Lerp(walkingAudioSource.pitch, 1, Time.fixedDeltaTime / 4);
            }
            else
            {
                    walkingAudioSource.pitch = Mathf.Approximately(walkingAudioSource.pitch, .8f) ? .8f : Mathf.Lerp(walkingAudioSource.pitch, .8f, Time.fixedDeltaTime / 4);
            }
            // Stored last, so the next step and RunSFX compare against where this step ended.
            oldTransformPosition = transform.position;
        }
        
        public static List<PlayerController> SortedPlayersByActorNumber()
        {
            // Copies the values into a new list sorted ascending by actor number; the map itself
            // is not changed.
            List<PlayerController> list = new List<PlayerController>(PlayerControllers.Values);
            list.Sort((dp1, dp2) => dp1.ActorNumber.CompareTo(dp2.ActorNumber));
            return list;
        }

        // Get the 0-based valid actor number for this player controller
        public int GetNormalizedActorNumber()
        {
            // Player controllers by actor number
            List<PlayerController> sortedPlayersByNumber = SortedPlayersByActorNumber();

            // Counts the entries before the first one with this actor number. For actor numbers 3,
            // 5 and 9, player 5 gets index 1. If this controller is not registered, the result
            // equals the player count.
            int i = 0;
            foreach (PlayerController _playerController in sortedPlayersByNumber)
            {
                // We found the controller by actor number
                if (_playerController.ActorNumber == ActorNumber)
                {
                    break;
                }
                i++;
            }

            return i;
        }
        public bool IsSpeaking()
        {
            // Precedence groups this as connected AND (playing with a non-negative output level OR
            // the AudioSource is playing). A fading voice always reads as silent.
            bool isSpeaking = speaker.IsConnected &&
                (speaker.IsPlaying && speaker.OutputLevel >= 0 ||
                 speaker.GetComponent<AudioSource>().isPlaying);

            return isSpeaking && !fadingVoice;
        }
        
        public void UpdatePlayerVolume()
        {
            // Nothing changes when the player has a parent but there is no current map, or while
            // the voice is fading.
            if (transform.parent != null && GameManager.Instance.gameHandler.MapHandler.CurrentMap == null)
                return;
            
            if (fadingVoice)
            {
                return;
            }
            
            if (LocalPlayerController != null) 
            {
                // Voices carry 10.14 units in game and 2 units in the lobby.
                float maxDistance = 10.14f;

                if (GameManager.Instance.IsInLobby())
                {
                    maxDistance = 2;
                }
                
                // Both branches pick the same transforms, so the lobby flag does not change which
                // points are compared. Each point is the transform's TransformPoint of its own
                // localPosition.
                Transform parent = ((InLobby) ? this.transform : this.transform);
                Transform originalParent = ((InLobby) ? LocalPlayerController.transform : LocalPlayerController.transform);
                
                UpdatePlayerVolumeWithMax(maxDistance, parent.TransformPoint(parent.localPosition), originalParent.TransformPoint(originalParent.localPosition));
            }
            else
            {
                // Player is loading in, mute
                speaker.enabled = false;
                // Without a local controller there is no distance to measure from, so the speaker
                // stays disabled and silent until one exists.
                speaker.SetVolume(0);
            }
        }
        
        private void RunSFX()
        {
            // Only roles whose integer value is 0 or 1 play footsteps.
            if ((int)Role > 1)
                return;
            
            // Standing still resets the run timer and loads the looping clip 0 without playing it.
            if (Vector3.Distance(oldTransformPosition, transform.position) < IS_RUNNING_THRESHOLD)
            {
                runTime = 0;
                
                walkingAudioSource.loop = true;
                walkingAudioSource.clip = AudioClipHandler.Instance.FootstepSoundEffects[0];
                return;
            }

            runTime += Time.fixedDeltaTime;
            // After one second of movement with nothing playing, the opening step plays clip 1 at
            // pitch 1. It starts 0.15 s into the clip, moved by up to 0.05 s either way, so
            // between 0.10 and 0.20 s.
            if (runTime >= 1f && !walkingAudioSource.isPlaying)
            {
                walkingAudioSource.loop = false;
                if (firstStep)
                {
                    firstStep = false;
                    walkingAudioSource.pitch = 1;
                    walkingAudioSource.clip = AudioClipHandler.Instance.FootstepSoundEffects[1];

                    firstStepStartTime = Time.time;
                    walkingAudioSource.Play();
                    
                    float diffr1a1 = UnityEngine.Random.Range(0, 100) > 50 ? UnityEngine.Random.Range(0f, 0.05f) : -UnityEngine.Random.Range(0f, 0.05f);
                    walkingAudioSource.time = 0.15f + diffr1a1;
                    return;
                }
            }

            // After the opening step, every 0.85 s of movement with the cooldown expired, clip 0
            // loops at a random pitch from 0.9 to 1.4. The timer then resets and a 0.25 s cooldown
            // starts.
            if (!firstStep && runTime >= 0.85f && stepCoolDown < 0)
            {
                walkingAudioSource.loop = true;
                walkingAudioSource.pitch = UnityEngine.Random.Range(0.9f, 1.4f);
                
                walkingAudioSource.clip = AudioClipHandler.Instance.FootstepSoundEffects[0];
                
                walkingAudioSource.Play();

                runTime = 0;
                stepCoolDown = 0.25f;
            }
            
            // The cooldown drops on every moving call, including calls where no step plays.
            stepCoolDown -= Time.fixedDeltaTime;
        }
        
        public void CallEmergency()
        {
            // The emergency clip loops on this object's AudioSource until something else stops it.
            gameObject.GetComponent<AudioSource>().clip = AudioClipHandler.Instance.EmergencyCall;
            gameObject.GetComponent<AudioSource>().loop = true;
            gameObject.GetComponent<AudioSource>().Play();

            // Movement stops only if the player is not busy; AllowMovement in OnStartGame releases
            // it.
            if (!PlayerData.busy)
                ShouldStopMovement();

            transform.position = MathUtil.RandomPoint(transform.position, 0.3f);
        }

        public override EEntityType GetEntityType()
        {
            return EEntityType.Player;
        }
        
        public override byte GetEntitySubType()
        {
            return 0;
        }

        public static bool TryGetPlayer(string userId, out PlayerController entity)
        {
            // On a miss an error is logged, and TryGetValue leaves entity null.
            if (PlayerControllers.TryGetValue(userId, out entity))
            {
                return true;
            }
            
            Debug.LogError("Player could not be found correctly");
            return false;
        }

        public static bool TryGetPlayer(int actorNum, out PlayerController entity)
        {
            // An actor number of -1 means no player: it fails at once with an error popup.
            if (actorNum == -1)
            {
                ErrorPopupHandler.Instance.PrintError("Player with userid could not be found ");
                entity = null;
                return false;
            }

            // The actor number is turned into a user id through the network handler's
            // AllPlayerDictionary, and that user id is looked up in PlayerControllers.
            if (PlayerControllers.TryGetValue(GameManager.Instance.NetworkHandler.AllPlayerDictionary[actorNum].UserId,
                    out entity))
            {
                return true;
            }
            
            entity = null;
            ErrorPopupHandler.Instance.PrintError("Player with userid could not be found " +
                                                  GameManager.Instance.NetworkHandler.AllPlayerDictionary[
                                                      actorNum].UserId);
            return false;

        }

        public override void TeleportTo(Vector2 _position, bool _updateRoom = true)
        {
            base.TeleportTo(_position, _updateRoom);
            // Refreshes the running flag at once. If the teleport moved the transform more than
            // 0.01 units from where the last physics step ended, IsRunning stays true until the
            // next FixedUpdate recomputes it.
            anim.SetBool("IsRunning", Vector3.Distance(oldTransformPosition, transform.position) > IS_RUNNING_THRESHOLD);
        }
    }
}
