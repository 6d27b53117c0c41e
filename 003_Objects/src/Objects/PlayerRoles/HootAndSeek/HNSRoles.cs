using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.HootAndSeek
{
    /// <summary>
    /// A role of the hide-and-seek match: its holder as the match sees it (its avatar, its room,
    /// whether it is dead), its skills' shortcuts and effects, and a reset between rounds.
    /// </summary>
    public abstract class HNSRole : GGDRole
    {
        /// <summary>A skill's shortcut: its key, how it is pressed, and its button.</summary>
        public class SkillShortcut
        {
            public EShortcutType shortcut;
            public UIShortcutsControllerGame.EInteractionType interaction;
            public RectTransform button;
        }

        /// <summary>The shortcut each skill is bound to.</summary>
        public readonly Dictionary<ERoleSkillType, SkillShortcut> SkillShortcuts = new Dictionary<ERoleSkillType, SkillShortcut>();

        /// <summary>Whether the abilities' effects show, and whether they show whoever owns them.</summary>
        public bool AbilitiesEffectsEnabled { get; private set; }
        public bool AbilitiesEffectsIgnoreOwnership { get; private set; }

        public override Color Color => Color.white;
        protected override bool CanVent => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => true;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;
        public override string TeamName => GetType().Name;
        public override string EjectionText => string.Empty;

        /// <summary>Whether the round has started (the match no longer waits for it).</summary>
        protected bool hasStarted => !Manager_HNS.Instance.State.IsWaitingForRound;

        protected bool isDead => Owner == null || Owner.IsDead;

        /// <summary>The holder, as the map's entity.</summary>
        protected EntityControllerBase roleObject => Owner;

        protected PlayerAvatar PlayerAvatar => new PlayerAvatar(Owner);

        protected RoomController RoomController => RoomController.Instance;

        protected RoleManager RoleManager => RoleManager.Instance;

        /// <summary>The floor the holder stands on; null without a holder.</summary>
        protected ScriptFloor scriptFloor => Owner != null ? new ScriptFloor(Owner) : null;

        /// <summary>The player the local player's view cone hears first (what the crosshair follows); null when none.</summary>
        protected object target_p
        {
            get
            {
                var self = EntityManager.Instance.Self;
                var heard = self != null && self.viewCone != null ? self.viewCone.GetPrioritySoundTarget() : null;
                return heard != null ? heard.owner : null;
            }
        }

        /// <summary>Where that player stands; null when there is none.</summary>
        protected Transform target_pos => target_p is Component component ? component.transform : null;

        /// <summary>Binds the skill to the shortcut, pressed as given, on the button given.</summary>
        protected void ConfigureSkill(ERoleSkillType skill, EShortcutType shortcut,
            UIShortcutsControllerGame.EInteractionType interaction = UIShortcutsControllerGame.EInteractionType.None, RectTransform button = null)
        {
            SkillShortcuts[skill] = new SkillShortcut { shortcut = shortcut, interaction = interaction, button = button };
        }

        protected void SwitchAbilitiesEffectsState(bool _enableState, bool _ignoreOwnership)
        {
            AbilitiesEffectsEnabled = _enableState;
            AbilitiesEffectsIgnoreOwnership = _ignoreOwnership;
        }

        /// <summary>The role is reset between rounds.</summary>
        public virtual void OnReset()
        {
        }
    }

    /// <summary>A hunter of the hide-and-seek match (it seeks the hiders).</summary>
    public abstract class HNSHunter : HNSRole
    {
        /// <summary>The buttons bound to the hunter's skills are made ready: unlocked, their countdowns ended.</summary>
        protected void SetButtonsReady()
        {
            foreach (var shortcut in SkillShortcuts.Values)
            {
                var button = shortcut.button != null ? shortcut.button.GetComponent<UICooldownButton>() : null;
                if (button == null) continue;
                button.SetLocked(_lock: false);
                button.SetSecondsToCooldown(0f);
            }
        }
    }

    /// <summary>
    /// A hider of the hide-and-seek match: it morphs into props, speeds up after a morph, and
    /// sees the blasts of the hunters' arrows and traps.
    /// </summary>
    public abstract class HNSHider : HNSRole
    {
        protected const string STR_INIT_ROLE_NAME_OWL = "roleOwl";
        protected const string STR_INIT_ROLE_SPOTLIGHT_DESC_OWL = "roleOwlSpotlight";
        protected const string STR_UI_SKILLNAME_MORPH_OWL = "skillMorphOwl";
        protected const string STR_UI_SKILLNAME_PICKPOCKET_OWL = "skillPickpocketOwl";

        public const string MorphFX = "HNSMorphFX";
        public const string ExplosionFX = "HNSExplosionFX";

        /// <summary>How much faster the hider moves while its speed effect runs.</summary>
        public float MoveSpeedEffect = 1.5f;

        public bool MorphSpeedEffectActive { get; private set; }

        /// <summary>The hider's global abilities are brought up to date (every frame).</summary>
        public virtual void UpdateGlobalAbilities()
        {
        }

        /// <summary>The hider morphs: every client learns it from the hider's own id.</summary>
        protected void OnMorph2()
        {
            var self = EntityManager.Self_Self();
            if (self == null) return;
            RPCSend(true, new[] { EReplicationRPC.Morph.ToString(), self.PhotonID.ToString() });
        }

        /// <summary>The morph took: the hider hides (as the target) and its skill cools down.</summary>
        protected void OnMorphSuccess(HNSEntity self, EntityControllerBase target, ESkill skill)
        {
            if (self == null) return;
            self.isHidden = true;
            self.OnSkill(skill);
        }

        /// <summary>Plays the morph's effect at the position after the delay.</summary>
        protected void OnMorphSuccess2(float delay, Vector3 position) => StartCoroutine(PlayEffect(MorphFX, position, delay));

        /// <summary>The hider moves faster while its morph's speed effect runs.</summary>
        protected void OnMorphSpeedEffectStart()
        {
            if (MorphSpeedEffectActive) return;
            StartCoroutine(MorphSpeedEffect());
        }

        private IEnumerator MorphSpeedEffect()
        {
            var controller = Owner as PlayerController;
            MorphSpeedEffectActive = true;
            if (controller != null) controller.MovementSpeed *= MoveSpeedEffect;
            var self = EntityManager.Self_Self();
            while (self != null && self.OnMorphSpeedEffectCheck()) yield return null;
            if (controller != null) controller.MovementSpeed /= MoveSpeedEffect;
            MorphSpeedEffectActive = false;
        }

        protected void OnArrowExplodeSuccess(Vector3 position) => StartCoroutine(PlayEffect(ExplosionFX, position, 0f));

        protected void OnTrapExplodeSuccess(Vector2 position) => StartCoroutine(PlayEffect(ExplosionFX, position, 0f));

        private IEnumerator PlayEffect(string effect, Vector3 position, float delay)
        {
            if (delay > 0f) yield return new WaitForSeconds(delay);
            var built = PrefabBuilder.Instance.Build(effect, true);
            if (built != null) built.transform.position = position;
        }

        /// <summary>Sends the hider's data to its copies on the other clients: the kind (prefix and name) and its values.</summary>
        protected void ReplicateData_One(string prefix, string name, params object[] values) =>
            RPCSend(false, new[] { prefix + name }.Concat(values.Select(value => value?.ToString())).ToArray());
    }

    /// <summary>The hide-and-seek dog: a hunter the owls' move speed skill speeds up and slows down.</summary>
    [Preserve]
    [RegisterRole(RoleType.HNSDoge)]
    public class HNSDoge : HNSHunter
    {
        private float speedEffect = 1f;

        public override string Name => Localization.Instance.GetLocalizedString("roleDoge");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("roleDogeSpotlight");

        public void OnMoveSpeedUp(float effect)
        {
            OnMoveSpeedDown();
            speedEffect = effect;
            if (Owner is PlayerController controller) controller.MovementSpeed *= speedEffect;
        }

        public void OnMoveSpeedDown()
        {
            if (Owner is PlayerController controller) controller.MovementSpeed /= speedEffect;
            speedEffect = 1f;
        }
    }
}
