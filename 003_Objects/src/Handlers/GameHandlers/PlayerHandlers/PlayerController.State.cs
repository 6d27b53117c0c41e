using System.Collections.Generic;
using Handlers.GameHandlers.VentHandlers;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player's state the entity base reads: the local controller, the match counters, the
    /// player's abilities and flags, and the handlers hung off the player object.
    /// </summary>
    public partial class PlayerController
    {
        public static int g_numOfAlivePlayers;
        public static int g_numOfDeadPlayers;
        public static bool g_isMeetingCalled;
        public static bool IsReportLocationEnabled;

        public static new PlayerController Instance => PlayableEntity.Instance as PlayerController;
        public static PlayerController instance => Instance;

        public ERole CurrentRole { get; set; } = ERole.NONE;

        public bool HasSemiSlopesFacingRight;
        public bool HighlightActive;
        public bool HasUVLight;
        public bool HasBits = true;

        /// <summary>
        /// The sabotage the player is taking part in, if any.
        /// </summary>
        public MonoBehaviour CurrentSabotage;

        public List<EntityRoomHandler> RoomsPlayerCanAccess = new List<EntityRoomHandler>();

        public PlayerRoleController playerRoleController = new PlayerRoleController();
        public PlayerRoleController PlayerRoleController => playerRoleController;
        public CharacterControllerHandler CharacterControllerHandler = new CharacterControllerHandler();
        public KrakenController KrakenController = new KrakenController();
        public PlayerInputManager InputManager = new PlayerInputManager();
        public PlayerAndPetHandler PlayerAndPetHandler = new PlayerAndPetHandler();
        public PlayerNicknameHandler PlayerNicknameHandler = new PlayerNicknameHandler();
        public PlayerStingerHandler PlayerStingerHandler = new PlayerStingerHandler();
        public WhisperHandler WhisperHandler = new WhisperHandler();
        public ObjectHintHandler ObjectHintHandler = new ObjectHintHandler();
        public PlayerSyncHandler PlayerSyncHandler = new PlayerSyncHandler();

        public SpawnedPlayerHandler SpawnedPlayer { get; private set; }

        /// <summary>
        /// Binds the player to its spawned object.
        /// </summary>
        public void Initialize(SpawnedPlayerHandler spawnedPlayer)
        {
            SpawnedPlayer = spawnedPlayer;
            spawnedPlayerHandler = spawnedPlayer;
        }

        /// <summary>
        /// A thrall is frozen and cannot act until its thrall time runs out.
        /// </summary>
        public void SetPlayerStatusOnThrall()
        {
            IsThrallFrozen = false;
            IsLatchedOntoPlayer = false;
        }
    }

    /// <summary>
    /// What the player's role controls: why the player died, the pending turn into a ghost, and
    /// the vent the player entered.
    /// </summary>
    public class PlayerRoleController
    {
        public EDeathReason DeathReason = EDeathReason.Killed;
        public Coroutine turnIntoGhostDelayedCoroutine;
        public MonoBehaviour coroutineOwner;
        public VentHandler currentVent;
        public bool wasAlreadyInVent;

        public void StopTurnIntoGhostDelayedCoroutine()
        {
            if (turnIntoGhostDelayedCoroutine != null && coroutineOwner != null)
                coroutineOwner.StopCoroutine(turnIntoGhostDelayedCoroutine);
            turnIntoGhostDelayedCoroutine = null;
        }

        public void OnPlayerVentCallback(VentHandler vent, bool alreadyInVent = false)
        {
            currentVent = vent;
            wasAlreadyInVent = alreadyInVent;
        }
    }

    /// <summary>
    /// Plays the emote over the character; no controller keeps the emote's current one.
    /// </summary>
    public class CharacterControllerHandler
    {
        public int CurrentEmote { get; private set; }
        public RuntimeAnimatorController CurrentEmoteController { get; private set; }

        public bool CosmeticsHidden { get; private set; }

        public void SetCharacterEmote(int emote, RuntimeAnimatorController controller = null)
        {
            CurrentEmote = emote;
            if (controller != null)
                CurrentEmoteController = controller;
        }

        /// <summary>
        /// Told the cosmetics' state before a toggle: cosmetics that were on are hidden now.
        /// </summary>
        public void HandlePlayerCosmeticsInvisibility(bool wereTurnedOff) => CosmeticsHidden = !wereTurnedOff;
    }

    /// <summary>
    /// Unlockables only one player may wear at a time, by slot: who wears which.
    /// </summary>
    public class KrakenController
    {
        public readonly Dictionary<BaseUnlockablePrefabHandler.UnlockableType, KeyValuePair<PlayableEntity, string>> uniqueUnlockables =
            new Dictionary<BaseUnlockablePrefabHandler.UnlockableType, KeyValuePair<PlayableEntity, string>>();

        public void SetUniqueUnlockable(PlayableEntity entity, BaseUnlockablePrefabHandler.UnlockableType type, string id)
        {
            if (type == BaseUnlockablePrefabHandler.UnlockableType.None)
                return;
            uniqueUnlockables[type] = new KeyValuePair<PlayableEntity, string>(entity, id);
        }
    }

    public class PlayerInputManager
    {
        public bool InputMapEnabled { get; private set; } = true;

        public void EnableInputMap(bool enable) => InputMapEnabled = enable;
    }

    public class PlayerAndPetHandler
    {
        public Transform FartSoundAnchor;
    }

    /// <summary>
    /// The name tag of a player and the friends list it is checked against.
    /// </summary>
    public class PlayerNicknameHandler
    {
        public PlayableEntity Target { get; private set; }
        public WellFriendsHandler Friends { get; private set; }

        public void SetPlayerTag(PlayableEntity entity) => Target = entity;
        public void SetFriendsHandler(WellFriendsHandler friends) => Friends = friends;

        public bool IsFriend => Friends != null && Target != null && Friends.IsFriend(Target.UserID);
    }

    /// <summary>
    /// The stinger a player plays when it enters.
    /// </summary>
    public class PlayerStingerHandler
    {
        public PlayableEntity Target { get; private set; }
        public string StingerId { get; private set; }

        public void SetPlayerStinger(PlayableEntity entity) => Target = entity;

        public void ChangePlayerStinger(string stingerId)
        {
            StingerId = stingerId;
            if (Target != null)
                Target.Cosmetics.stinger = stingerId;
        }
    }

    public class WhisperHandler
    {
        public PlayableEntity Target { get; private set; }

        public void SetWhisperCollider(PlayableEntity entity) => Target = entity;
    }

    public class ObjectHintHandler
    {
        public PlayableEntity Target { get; private set; }

        public void SetObjectHintArrow(PlayableEntity entity) => Target = entity;
    }

    /// <summary>
    /// The player's synced voice.
    /// </summary>
    public class PlayerSyncHandler
    {
        public bool VoicePlaying { get; private set; } = true;

        public void StopVoice() => VoicePlaying = false;
    }
}
