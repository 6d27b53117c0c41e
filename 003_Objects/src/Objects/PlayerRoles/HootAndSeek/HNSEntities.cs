using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Newtonsoft.Json;
using UnityEngine;

namespace Objects.PlayerRoles.HootAndSeek
{
    /// <summary>Something the player can point at in its view (a hiding spot, an object to pick up).</summary>
    public class ViewObject
    {
        public readonly GameObject target;

        public ViewObject(GameObject target) => this.target = target;

        public bool Hovered { get; private set; }

        public void PointerEnter() => Hovered = true;

        public void PointerExit() => Hovered = false;
    }

    /// <summary>A player heard in the view cone: the entity it belongs to, and its price to pickpocket.</summary>
    public class SoundTarget
    {
        public readonly EntityControllerBase owner;

        public SoundTarget(EntityControllerBase owner) => this.owner = owner;

        public Transform mainTransform => owner.transform;

        /// <summary>The gold a pickpocket of the player earns: the gold it holds, shown as text.</summary>
        public string GetPrice()
        {
            var hider = owner.GetComponent<HNSEntity>();
            return (hider != null ? hider.Gold : 0).ToString();
        }
    }

    /// <summary>
    /// What the local player sees and hears in front of it: the hiding spot and the object to
    /// pick up nearest, the player it hears, and the reroll of the hiding objects.
    /// </summary>
    public class ViewCone
    {
        public const float Reach = 2f;

        private readonly HNSEntity owner;
        private System.Random reroll = new System.Random();

        public ViewCone(HNSEntity owner) => this.owner = owner;

        /// <summary>The object the player points at now; null when none.</summary>
        public ViewObject ActiveInputObject { get; private set; }

        /// <summary>The hiding spot in reach to morph into; null when none.</summary>
        public ViewObject CurrentInputObjectHidingSpot => Nearest<MimicController>();

        /// <summary>The object in reach to pick up; null when none.</summary>
        public ViewObject CurrentInputObjectPickup => Nearest<SurpriseOutline>();

        /// <summary>The last pickpocket that succeeded (the user id robbed).</summary>
        public string LastPickpocketed { get; private set; }

        private ViewObject Nearest<T>() where T : Component
        {
            var nearest = UnityEngine.Object.FindObjectsOfType<T>()
                .Where(c => Vector2.Distance(c.transform.position, owner.transform.position) <= Reach)
                .OrderBy(c => Vector2.Distance(c.transform.position, owner.transform.position))
                .FirstOrDefault();
            return nearest != null ? new ViewObject(nearest.gameObject) : null;
        }

        /// <summary>The other player nearest in reach (the one heard first); null when none.</summary>
        public SoundTarget GetPrioritySoundTarget()
        {
            var heard = PlayableEntity.PlayableEntities.Values
                .Where(e => e != null && e.gameObject != owner.gameObject && e.IsAlive && Vector2.Distance(e.transform.position, owner.transform.position) <= Reach)
                .OrderBy(e => Vector2.Distance(e.transform.position, owner.transform.position))
                .FirstOrDefault();
            return heard != null ? new SoundTarget(heard) : null;
        }

        /// <summary>Points at the object in reach to pick up, and robs the player heard.</summary>
        public void OnPickpocket()
        {
            ActiveInputObject = CurrentInputObjectPickup;
            ActiveInputObject?.PointerEnter();
            var target = GetPrioritySoundTarget();
            if (target != null) OnPickpocketSuccess(target.owner.player);
        }

        public void OnPickpocketSuccess(string userId) => LastPickpocketed = userId;

        /// <summary>Forgets what the player pointed at.</summary>
        public void ResetModules()
        {
            ActiveInputObject?.PointerExit();
            ActiveInputObject = null;
        }

        /// <summary>Draws the hiding objects again from the seed (every client with the seed draws the same).</summary>
        public void SetRerollList_HNS(int seed) => reroll = new System.Random(seed);

        /// <summary>The next hiding object drawn, among the count given.</summary>
        public int NextReroll(int count) => reroll.Next(count);
    }

    /// <summary>
    /// The local player in the hide-and-seek match: whether it hides, its view cone, its camera,
    /// its skills' gold and cooldowns.
    /// </summary>
    public class HNSEntity : MonoBehaviour
    {
        public bool isHidden;
        public ViewCone viewCone;

        /// <summary>The gold the player holds.</summary>
        public int Gold;
        public Animator animTakeDown;

        /// <summary>The gold the move speed and reroll skills cost.</summary>
        public int SkillGoldMoveSpeed = 1;
        public int SkillGoldReroll = 1;

        /// <summary>The skills' full cooldowns (seconds), and when each may be used again.</summary>
        public float ability_CooldownTime_GoldMoveSpeed = 15f;
        public float ability_CooldownTime_GoldReroll = 20f;
        private readonly Dictionary<ESkill, float> skillReadyTimes = new Dictionary<ESkill, float>();

        /// <summary>How long the speed gained by a morph lasts (seconds), and when it ends.</summary>
        public float morphSpeedEffectDuration = 3f;
        private float morphSpeedEffectEnd = -1f;

        private void Awake() => viewCone = new ViewCone(this);

        public Transform tf => transform;

        public Transform tf_cam => Camera.main != null ? Camera.main.transform : transform;

        public int PhotonID
        {
            get
            {
                var entity = GetComponent<PlayableEntity>();
                return entity != null && entity.PhotonView != null ? entity.PhotonView.ViewID : 0;
            }
        }

        public bool ability_IsAvailable_GoldMoveSpeed => IsReady(ESkill.HnS_MoveSpeedUp);
        public bool ability_IsAvailable_GoldReroll => IsReady(ESkill.HnS_Reroll);

        private bool IsReady(ESkill skill) => !skillReadyTimes.TryGetValue(skill, out float ready) || Time.time >= ready;

        /// <summary>The skill is used: it cools down for its full cooldown; a morph starts its speed effect.</summary>
        public void OnSkill(ESkill skill)
        {
            float cooldown = skill == ESkill.HnS_MoveSpeedUp ? ability_CooldownTime_GoldMoveSpeed : skill == ESkill.HnS_Reroll ? ability_CooldownTime_GoldReroll : 0f;
            skillReadyTimes[skill] = Time.time + cooldown;
            if (skill == ESkill.HnS_Morph) morphSpeedEffectEnd = Time.time + morphSpeedEffectDuration;
        }

        /// <summary>Whether the speed gained by the last morph still runs.</summary>
        public bool OnMorphSpeedEffectCheck() => Time.time < morphSpeedEffectEnd;

        /// <summary>The cooldown left of a skill whose full cooldown is given (none once it is ready).</summary>
        public float HnS_SkillRefund(float cooldown)
        {
            float ready = cooldown == ability_CooldownTime_GoldReroll && skillReadyTimes.TryGetValue(ESkill.HnS_Reroll, out float reroll) ? reroll
                : cooldown == ability_CooldownTime_GoldMoveSpeed && skillReadyTimes.TryGetValue(ESkill.HnS_MoveSpeedUp, out float speed) ? speed : Time.time;
            return Mathf.Max(0f, ready - Time.time);
        }

        /// <summary>Outlines the hiding spot nearest in reach.</summary>
        public void HighlightNearestMorphTarget_HNS() => viewCone.CurrentInputObjectHidingSpot?.PointerEnter();
    }

    /// <summary>The local player as a hunter: the canvas of its take-down.</summary>
    public class EntityHunter : HNSEntity
    {
        public GameObject canvasTakeDown;
    }

    /// <summary>An object of the map as the fog sees it: whether it is a player who is down.</summary>
    public class MapObject
    {
        public bool IsDowned;
    }

    public class MapPlayer : MapObject
    {
        public readonly EntityControllerBase entity;

        public MapPlayer(EntityControllerBase entity)
        {
            this.entity = entity;
            IsDowned = entity is PlayableEntity playable && playable.IsDead;
        }
    }

    /// <summary>A player of the hide-and-seek match: its nickname and its object on the map.</summary>
    public class HootPlayerController : PlayerController
    {
        public string GetNickname() => Name;

        public MapObject MapObject => new MapPlayer(this);
    }

    /// <summary>The hunted player's controller, around its entity.</summary>
    public class HuntedController : MonoBehaviour
    {
        public EntityControllerBase EntityControllerBase => GetComponentInParent<EntityControllerBase>();
    }

    /// <summary>A mimic: a prop a hider morphed into, hidden in its hole or not.</summary>
    public class MimicController : MonoBehaviour
    {
        public bool IsInHidingHole;

        public Animator Anim => GetComponent<Animator>();
    }

    /// <summary>A surprise box's outline: hidden until its surprise is present.</summary>
    public class SurpriseOutline : MonoBehaviour
    {
        public enum EState
        {
            Hidden,
            Present
        }

        public EState State;

        public Animator Anim => GetComponent<Animator>();
    }

    /// <summary>A command sent between the clients, as json.</summary>
    public abstract class Command
    {
        public string Type => GetType().Name;
    }

    /// <summary>A censor notice: the player named was taken down, and how.</summary>
    public class HootCensorNoticeCommand : Command
    {
        public string nickname;
        public ECensorType censorType;
        public int playerNetworkId;

        public HootCensorNoticeCommand(string nickname, ECensorType censorType, int playerNetworkId)
        {
            this.nickname = nickname;
            this.censorType = censorType;
            this.playerNetworkId = playerNetworkId;
        }
    }

    /// <summary>A command with its kind.</summary>
    public class CommandInfo
    {
        public string type;
        public Command command;

        public CommandInfo(Command command)
        {
            this.command = command;
            type = command.Type;
        }
    }

    /// <summary>A command broadcast to the clients.</summary>
    public class HootBroadcastCommand
    {
        public CommandInfo info;

        public HootBroadcastCommand(CommandInfo info) => this.info = info;

        public string ToJson() => JsonConvert.SerializeObject(info);
    }

    /// <summary>
    /// The roles' commands between the clients, and the players hidden in the hiding holes.
    /// </summary>
    public class RoleManager
    {
        public static RoleManager Instance { get; } = new RoleManager();

        /// <summary>The commands received, as json, in order.</summary>
        public readonly List<string> ReceivedCommands = new List<string>();

        /// <summary>The network ids of the players in a hiding hole now.</summary>
        public readonly HashSet<int> PlayersInHidingHoles = new HashSet<int>();

        public void OnCommandReceived(string json) => ReceivedCommands.Add(json);

        /// <summary>Sends the command to the receivers: every other client gets its json (the sender handles it itself).</summary>
        public void SendCommand(HootBroadcastCommand command, ECommandReceiver receiver)
        {
            var view = PlayableEntity.Instance != null ? PlayableEntity.Instance.PhotonView : null;
            if (view != null) view.RPC(nameof(HNSCommandRelay.RPCCommandReceived), Photon.Pun.RpcTarget.Others, command.ToJson());
        }

        public bool PlayerInHidingHole(int networkId) => PlayersInHidingHoles.Contains(networkId);
    }

    /// <summary>Takes the commands sent to this client (on the player's object) to the role manager.</summary>
    public class HNSCommandRelay : MonoBehaviour
    {
        [Photon.Pun.PunRPC]
        public void RPCCommandReceived(string json) => RoleManager.Instance.OnCommandReceived(json);
    }

    /// <summary>The round's room: its screen container, the local player's HUD, and its players.</summary>
    public class RoomController
    {
        public class InstanceUI
        {
            public readonly UIShortcutsControllerGame uiShortcutsControllerGame = new UIShortcutsControllerGame();
        }

        public class LocalPlayerUIHolder
        {
            public readonly InstanceUI InstanceUI = new InstanceUI();
        }

        public class LocalPlayerControllerHolder
        {
            public readonly LocalPlayerUIHolder LocalPlayerUI = new LocalPlayerUIHolder();
        }

        public static RoomController Instance { get; } = new RoomController();

        public readonly LocalPlayerControllerHolder LocalPlayerController = new LocalPlayerControllerHolder();

        /// <summary>Where the HUD's buttons are put.</summary>
        public Transform ScreenContainer => UIHandler.Instance.BottomRightLayout;

        public List<PlayerController> PlayerControllers => PlayerController.PlayerControllers.Values.Where(p => p != null).ToList();
    }

    /// <summary>The player's avatar: its body parts, and its animator.</summary>
    public class PlayerAvatar
    {
        public class BaseParts
        {
            public Transform head;
        }

        public class Animations
        {
            private readonly Animator animator;

            public Animations(Animator animator) => this.animator = animator;

            public void SetAnimTrigger(string trigger)
            {
                if (animator != null) animator.SetTrigger(trigger);
            }
        }

        private readonly EntityControllerBase owner;

        public PlayerAvatar(EntityControllerBase owner) => this.owner = owner;

        /// <summary>The avatar's parts (its head is the body's top); null without a body.</summary>
        public BaseParts GetBaseParts() => owner != null ? new BaseParts { head = owner.transform } : null;

        public Animations Playah() => new Animations(owner != null ? owner.GetComponentInChildren<Animator>() : null);
    }

    /// <summary>The floor the role's player stands on: whether it is alive there.</summary>
    public class ScriptFloor
    {
        private readonly PlayableEntity owner;

        public ScriptFloor(PlayableEntity owner) => this.owner = owner;

        public RoleStatus De() => owner != null && owner.IsAlive ? RoleStatus.Alive : RoleStatus.Dead;
    }
}
