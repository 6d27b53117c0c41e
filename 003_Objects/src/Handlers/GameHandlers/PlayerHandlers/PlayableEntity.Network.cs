using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The kills an entity can't die of.
    /// </summary>
    [Flags]
    public enum KillImmunityFlags
    {
        None = 0,
        SilencerKill = 1,
        TypicalKill = 2
    }

    /// <summary>
    /// How a message of a group is sent.
    /// </summary>
    public class RpcConfig
    {
        public bool SendImmediately;
    }

    /// <summary>
    /// The entity as the networked roles drive it: its own cooldown and interaction, the messages
    /// (RPCs) sent to it, the coroutines it runs for its role, its outline and its scan state.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        public const uint InvalidSourceNetId = 0;

        private float cooldownEnd;
        private bool canInteract = true;
        private object killCooldownStore;
        private readonly List<Coroutine> subroutines = new List<Coroutine>();

        /// <summary>Raised when the entity kills: killer, reason, victim.</summary>
        public event Action<PlayableEntity, EDeathReason, PlayableEntity> OnKilledPlayer;
        /// <summary>Raised when the entity itself is killed: the entity, the reason.</summary>
        public event Action<PlayableEntity, EDeathReason> OnSelfKilledEvt;
        /// <summary>Raised when the entity takes its special role up again.</summary>
        public event Action<PlayableEntity> OnResumingSpecrole;
        /// <summary>Raised when the entity's kill cooldown runs out.</summary>
        public event Action OnKillCdElapsedEvt;

        public KillImmunityFlags KillImmunity;

        /// <summary>Whether a jester may kill anyone (this entity included).</summary>
        public bool JesterKillAny;

        /// <summary>Whether a silencer silenced the entity (it can't speak in the next meeting).</summary>
        public bool SilencerSilenced;

        /// <summary>Whether the interact button shows, and whether the notebook is outlined.</summary>
        public bool InteractButtonShown { get; private set; } = true;
        public bool NotebookOutlined { get; private set; }

        /// <summary>The scan state the sensor puts the entity in.</summary>
        public bool ScanRelated { get; private set; }
        public bool ScanAll { get; private set; }
        public bool ScanTasks { get; private set; } = true;

        /// <summary>Whether the entity shows an outline, and in what colour.</summary>
        public bool Outlined { get; private set; }
        public Color OutlineColor { get; private set; }

        /// <summary>The entity's network id.</summary>
        public uint SourceNetId => PhotonView != null && PhotonView.ViewID > 0 ? (uint)PhotonView.ViewID : InvalidSourceNetId;

        public GGDRole CurrentRole => PlayerRole;
        public GGDRole role => PlayerRole;

        /// <summary>The colour of the entity's role.</summary>
        public Color Color => PlayerRole != null ? PlayerRole.Color : Color.white;

        public bool IsMe() => IsLocal;

        /// <summary>Whether the entity can be targeted: alive, visible, not in the vents.</summary>
        public bool IsTargetable => IsAlive && !IsInvisible && !InVent;

        /// <summary>Whether a killer may kill it now.</summary>
        public bool IsKillTarget() => IsTargetable && KillImmunity == KillImmunityFlags.None;

        /// <summary>Seconds left of the entity's own cooldown.</summary>
        public float Cooldown => Mathf.Max(0f, cooldownEnd - Time.time);

        public bool CooldownReady() => Cooldown <= 0f;

        /// <summary>Starts the entity's cooldown; the kill cooldown event is raised when it runs out.</summary>
        public void SetCooldown(float seconds)
        {
            cooldownEnd = Time.time + seconds;
            Subroutine(RaiseWhenCooledDown(cooldownEnd));
        }

        private IEnumerator RaiseWhenCooledDown(float end)
        {
            while (Time.time < end) yield return null;
            if (cooldownEnd == end) OnKillCdElapsedEvt?.Invoke();
        }

        /// <summary>The kill is used: onKill runs, the cooldown of the kill starts (its stored value, else the room's) on the entity and its role's kill button, and onSync tells the others.</summary>
        public void TriggerKillCooldown(Action onKill = null, Action onSync = null)
        {
            onKill?.Invoke();
            float seconds = killCooldownStore is IConvertible value ? Convert.ToSingle(value) : GameConstants.KillCooldown;
            SetCooldown(seconds);
            ((PlayerRole as IKillerRole)?.GetKillButton() as UICooldownButton)?.StartCooldown(seconds);
            onSync?.Invoke();
        }

        /// <summary>Sets the kill cooldown from its stored value.</summary>
        public void SetKillCooldown(Func<object, object> compute) => killCooldownStore = compute(killCooldownStore);

        public object KillCooldownStore => killCooldownStore;

        public void SetCanInteract(bool value) => canInteract = value;

        public bool CanInteract() => canInteract && IsAlive;

        public void ShowInteractButton(bool shown) => InteractButtonShown = shown;

        public void OutlineNotebookTo(bool on) => NotebookOutlined = on;

        public void SetOutline(bool on, Color color = default)
        {
            Outlined = on;
            OutlineColor = on ? color : Color.clear;
        }

        public void TriggerScanRelated() => ScanRelated = true;
        public void TriggerScanRelatedReset() => ScanRelated = false;
        public void TriggerScanAll() => ScanAll = true;
        public void TriggerScanTasksReset() => ScanTasks = false;

        /// <summary>Runs the routine for the entity's role (stopped with the others on SubCoroutine).</summary>
        public Coroutine Subroutine(IEnumerator routine)
        {
            var coroutine = isActiveAndEnabled ? StartCoroutine(routine) : Utilities.CoroutineHandler.Start(routine);
            subroutines.Add(coroutine);
            return coroutine;
        }

        public Coroutine Subroutine(Coroutine coroutine)
        {
            if (coroutine != null) subroutines.Add(coroutine);
            return coroutine;
        }

        /// <summary>Stops the routine.</summary>
        public void SubCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) return;
            subroutines.Remove(coroutine);
            StopCoroutine(coroutine);
        }

        /// <summary>Calls the callback on the entity's event of that name.</summary>
        public void SubCallback(string eventName, Action callback)
        {
            var evt = GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
            if (evt != null && evt.EventHandlerType == typeof(Action)) evt.AddEventHandler(this, callback);
        }

        /// <summary>Runs the action on every player entity.</summary>
        public void PlayerProcess(Action<PlayableEntity> action)
        {
            foreach (var entity in PlayerController.PlayerControllers.Values.ToList())
                if (entity != null) action(entity);
        }

        /// <summary>
        /// Calls the message (a method of that name on the entity or its role) on every client;
        /// false when the entity has no such method.
        /// </summary>
        public bool TrySendRpc(string method, params object[] args)
        {
            var target = FindRpcTarget(method, args);
            if (target.method == null) return false;
            if (PhotonView != null && PhotonNetwork.InRoom && target.owner == (object)this)
                PhotonView.RPC(method, RpcTarget.All, args);
            else
                target.method.Invoke(target.owner, args);
            return true;
        }

        /// <summary>Sends the message to the group, configured by configure.</summary>
        public bool TrySendRpcGroup(string method, object arg, Action<RpcConfig> configure = null)
        {
            configure?.Invoke(new RpcConfig());
            return TrySendRpc(method, arg);
        }

        private (object owner, MethodInfo method) FindRpcTarget(string name, object[] args)
        {
            foreach (var owner in new object[] { this, PlayerRole })
            {
                if (owner == null) continue;
                var method = owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null) return (owner, method);
            }

            return (null, null);
        }

        /// <summary>The blood the entity left is cleaned at the position.</summary>
        [PunRPC]
        public void BloodCleanupRpc(Vector3 position)
        {
            foreach (var body in FindObjectsOfType<BodyHandler>())
                if (Vector2.Distance(body.transform.position, position) < 0.5f) body.gameObject.SetActive(false);
        }

        /// <summary>Shows (or hides) every entity's name tag.</summary>
        [PunRPC]
        public void TriggerShowAllNameTagsRpc(bool shown)
        {
            foreach (var entity in PlayableEntities.Values)
                if (entity != null && entity.PlayerName != null) entity.PlayerName.gameObject.SetActive(shown);
        }

        /// <summary>Tells the others the entity's cooldown.</summary>
        [PunRPC]
        public void SyncCooldownPlayerRpc() => SetCooldown(Cooldown);

        /// <summary>
        /// The entity kills: its role's kill target (the nearest entity in reach the role may kill) dies by it, a kill
        /// as the others' (its body left, the kill recorded), and the entity has killed this round. The flag is the
        /// Sheriff's false (not shooting itself, Sheriff.Suiciding); nothing sends true nor says what it does, so it is not read.
        /// </summary>
        [PunRPC]
        public void OnKillEvtRpc(bool suiciding)
        {
            if (PlayerRole is not Objects.PlayerRoles.Classic.ClassicRole role || !role.SetKillTarget()) return;
            role.DoKillTarget();
            hasKilledThisRound = true;
        }

        /// <summary>The entity kills the entity of that network id.</summary>
        [PunRPC]
        public void KillPlayerRpc(uint targetNetId)
        {
            var victim = PlayableEntities.Values.FirstOrDefault(e => e != null && e.SourceNetId == targetNetId);
            if (victim != null) OnKilled(victim.Player);
        }

        /// <summary>Raises the kill events of a kill by this entity.</summary>
        private void RaiseKillEvents(PlayableEntity victim, EDeathReason reason)
        {
            OnKilledPlayer?.Invoke(this, reason, victim);
            victim.OnSelfKilledEvt?.Invoke(victim, reason);
        }

        /// <summary>The entity takes its special role up again.</summary>
        public void ResumeSpecialRole() => OnResumingSpecrole?.Invoke(this);
    }
}
