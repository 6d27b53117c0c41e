using System.Linq;
using Managers.GameManagers;
using Photon.Pun;
using Photon.Voice.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// What the match's controller reads of itself: its network identity, the local controller,
    /// its movement and footsteps, its voice volume and the UI pseudo parent of its name.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>
        /// The player's identity on the network: the entity's id and names, and whether it was
        /// ever ready (once ready, it stays first-ready).
        /// </summary>
        public sealed class NetworkData
        {
            private readonly PlayerController owner;
            private bool firstReady;

            public NetworkData(PlayerController owner) => this.owner = owner;

            public string UserId => owner.Id;
            public string Name => owner.Nickname;
            public string NetworkUsername => owner.photonView != null && owner.photonView.Owner != null ? owner.photonView.Owner.NickName : owner.Nickname;
            public bool FirstReady => firstReady |= owner.readyState == EReadyState.Ready;
            public bool IsDead => owner.IsDead;
        }

        /// <summary>
        /// The spot the player last stood and whether it is busy with something that holds it.
        /// </summary>
        public sealed class PlayerState
        {
            public Point lastLocation;
            public bool busy;
        }

        public static PlayerController LocalPlayerController { get; set; }
        public static PlayerController Local => LocalPlayerController;
        public static PlayerController _ActiveLocalPlayer => LocalPlayerController;

        private NetworkData data;
        public NetworkData Data => data ??= new NetworkData(this);
        public readonly PlayerState PlayerData = new PlayerState();

        [SerializeField] private AudioSource walkingAudioSource;
        [SerializeField] private GameObject deadmanInteraction;
        public GameObject pseudoParent;
        public Vector3 MapSpawnDefaultLocation;
        public Vector2 SpawnPos;
        public float MovementSpeed = 3f;

        private bool movementStopped;

        public bool IsUI { get; private set; }

        /// <summary>The id of the task whose panel this client has open (the local player's task), or null.</summary>
        public string ActiveTaskType => Shared.CurrentTaskPanel?.taskID;
        public ERole Role => CurrentRole;
        public Collider2D Collider => playerCollider;
        protected SpriteRenderer render => spriteBodyRenderer;
        protected Rigidbody2D rigidbody2d => Rigidbody;
        protected Animator anim => playerAnimator.GetAnimator();
        protected PlayerNameTextRefs playerTag => playerName;
        protected TMP_Text usernameLabel => playerName.NameText;

        protected static bool InLobby => GameManager.Instance != null && GameManager.Instance.IsInLobby();
        protected static bool InGame => GameManager.Instance != null && GameManager.Instance.IsInGame();
        public bool InMeeting => GameManager.Instance != null && GameManager.Instance.IsInMeeting();

        public bool IsLocallyAuthorised() => photonView != null && photonView.IsMine;

        /// <summary>
        /// The player stops where it stands, unless it stands in a lobby (a game's before its start, or a room that never
        /// starts, the Lounge's), where nothing holds it. A stop lasts until something frees it (the game's start).
        /// </summary>
        public void ShouldStopMovement()
        {
            if (!InLobby) movementStopped = true;
        }

        /// <summary>The player held where it spawned may move.</summary>
        public void AllowMovement() => movementStopped = false;

        public bool isMovementStopped() => movementStopped || !moveable;

        protected void SetIsUI() => IsUI = true;

        /// <summary>
        /// A player starts each ready check not ready.
        /// </summary>
        protected void ReadyCheckLogicSetup() => readyState = EReadyState.NotReady;

        /// <summary>
        /// The owner's voice goes to this player's interest group.
        /// </summary>
        private void SetupInterestGroups()
        {
            var recorder = GetComponent<Recorder>();
            if (recorder != null)
                recorder.InterestGroup = interestGroup;
        }

        /// <summary>
        /// Other players show only while they share the local player's room.
        /// </summary>
        private void SwitchVisibilityForPlayer()
        {
            if (render != null)
                render.enabled = this == LocalPlayerController || LocalPlayerController == null || GetCurrentRoom() == LocalPlayerController.GetCurrentRoom();
        }

        /// <summary>
        /// The direction the local player steers in, from the left stick or WASD (not while a text field has the
        /// keyboard); nothing for remote players or while the input map is off.
        /// </summary>
        private Vector2 characterizedMovement()
        {
            if (!IsLocallyAuthorised() || !InputManager.InputMapEnabled)
                return Vector2.zero;

            Vector2 direction = Gamepad.current != null ? Gamepad.current.leftStick.ReadValue() : Vector2.zero;
            Keyboard keyboard = Keyboard.current;
            if (keyboard != null && !global::InputManager.IsInputFieldFocused())
                direction += new Vector2((keyboard[UnityEngine.InputSystem.Key.D].isPressed ? 1 : 0) - (keyboard[UnityEngine.InputSystem.Key.A].isPressed ? 1 : 0),
                    (keyboard[UnityEngine.InputSystem.Key.W].isPressed ? 1 : 0) - (keyboard[UnityEngine.InputSystem.Key.S].isPressed ? 1 : 0));
            return Vector2.ClampMagnitude(direction, 1f);
        }

        /// <summary>
        /// The voice fades linearly to silence at maxDistance from the listener.
        /// </summary>
        private void UpdatePlayerVolumeWithMax(float maxDistance, Vector3 speakerPosition, Vector3 listenerPosition)
        {
            float distance = Vector3.Distance(speakerPosition, listenerPosition);
            speaker.enabled = distance <= maxDistance;
            speaker.SetVolume(Mathf.Clamp01(1f - distance / maxDistance));
        }
    }

    /// <summary>
    /// A spot on the map and the size of the area around it.
    /// </summary>
    public struct Point
    {
        public Vector2 position;
        public Vector2 size;

        public Point(Vector2 position, Vector2 size)
        {
            this.position = position;
            this.size = size;
        }
    }

    /// <summary>
    /// The local player: its controller, and which players stand within its interaction box.
    /// </summary>
    public partial class LocalPlayer
    {
        public static LocalPlayer Instance { get; } = new LocalPlayer();

        public PlayerController controller;

        /// <summary>The player the local player's ability is aimed at, if any.</summary>
        public PlayableEntity target;

        public PlayerController PlayerControl => controller;

        public bool IsPlayerControllerNearby(int actorNumber)
        {
            if (controller == null || controller.PlayerTriggerCollider == null)
                return false;
            var other = PlayerController.PlayerControllers.Values.FirstOrDefault(p => p.ActorNumber == actorNumber);
            var area = controller.PlayerTriggerCollider.GetComponent<BoxCollider2D>();
            return other != null && area != null && area.OverlapPoint(other.transform.position);
        }
    }

    /// <summary>
    /// Whether a networked object belongs to this client's user.
    /// </summary>
    public static class NetworkedPhotonObject
    {
        public static bool MatchNetworkObject(string userId) => userId != null && PhotonNetwork.LocalPlayer?.UserId == userId;
    }

    /// <summary>
    /// The physics layers players are put on.
    /// </summary>
    public static class GlobalLayers
    {
        public static int Player => LayerMask.NameToLayer("Player");
        public static int ConnectedPlayer => LayerMask.NameToLayer("ConnectedPlayer");
    }

    public static class MathUtil
    {
        /// <summary>
        /// A point at most radius from center, in a random direction.
        /// </summary>
        public static Vector3 RandomPoint(Vector3 center, float radius) => center + (Vector3)(Random.insideUnitCircle * radius);
    }

    /// <summary>
    /// The deadman: players near it may interact while its radius is small enough.
    /// </summary>
    public class DeadmanController : MonoBehaviour
    {
        public const float INTERACT_DISTANCE = 2f;
        public const float MAX_RADIUS = 5f;

        public static DeadmanController Instance { get; private set; }

        [SerializeField] private float radius;

        public static float Radius => Instance != null ? Instance.radius : 0f;

        private void Awake() => Instance = this;

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }

    /// <summary>
    /// Shuffles packages between players; while shuffling every player counts as running.
    /// </summary>
    public partial class PackageHandler : MonoBehaviour
    {
        public static PackageHandler Instance { get; private set; }

        public bool IsShuffling { get; set; }

        private void Awake() => Instance = this;
    }

    /// <summary>
    /// The users that take part in the real-time entity events.
    /// </summary>
    public class RealTimeEntityHandler
    {
        public static RealTimeEntityHandler Instance { get; } = new RealTimeEntityHandler();

        public readonly System.Collections.Generic.HashSet<PlayableEntity> Users = new System.Collections.Generic.HashSet<PlayableEntity>();

        public void UnregisterCurrentUser(PlayableEntity user) => Users.Remove(user);
    }

    /// <summary>
    /// Errors the players should see.
    /// </summary>
    public class ErrorPopupHandler
    {
        public static ErrorPopupHandler Instance { get; } = new ErrorPopupHandler();

        public void PrintError(string message) => Utilities.Log.LogUIErrorMessageAllClients(message);
    }
}
