using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using UnityEngine.Events;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// What the Bloodhaven roles read of a classic role: its holder's corruption, the ability
    /// used this round, the kill lock, and the canvas their texts go on.
    /// </summary>
    public abstract partial class ClassicRole
    {
        /// <summary>The item a cloaked player wears.</summary>
        public const string CloakEquipmentId = "eqpCloak";

        private static Transform roleSolidCanvas;
        private CharacterModel model;

        /// <summary>Whether the role's ability was used this round.</summary>
        protected bool usedAbility;

        /// <summary>Whether the ability had been used when the last round ended.</summary>
        protected bool usedAbilityOnRoundEnd;

        /// <summary>How many rounds the kill lock lasts; 0 holds it until it is reset.</summary>
        protected int Killtions = 1;

        protected bool IsCorrupted => Owner != null && Owner.roleController.corruptionHandler.IsCorrupted;

        /// <summary>Raised with the holder's new corruption whenever it changes.</summary>
        protected event Action<bool> OnCorruptionChanged
        {
            add { if (Owner != null) Owner.roleController.corruptionHandler.OnCorruptionChanged += value; }
            remove { if (Owner != null) Owner.roleController.corruptionHandler.OnCorruptionChanged -= value; }
        }

        /// <summary>The holder's body as it moves.</summary>
        protected CharacterModel characterModel => Owner != null ? model ??= new CharacterModel(Owner) : null;

        /// <summary>The HUD's canvas that stays solid over every fade, made the first time it is asked for.</summary>
        protected Transform RoleSolidCanvas
        {
            get
            {
                if (roleSolidCanvas != null) return roleSolidCanvas;
                var canvas = new GameObject("Role Solid Canvas");
                canvas.transform.SetParent(UIHandler.Instance.transform, false);
                canvas.AddComponent<Canvas>();
                return roleSolidCanvas = canvas.transform;
            }
        }

        private bool killLockedIn;

        /// <summary>This client's player (as its entity where one is wanted).</summary>
        protected LocalPlayer LocalPlayer => LocalPlayer.Instance;

        /// <summary>Whether a sabotage runs on the map now.</summary>
        protected bool IsSabotaged => LocalPlayer.IsSabotaged;

        /// <summary>Whether the kill is locked in (a kill cast started its cooldown).</summary>
        protected bool KillButtonLocked => killLockedIn;

        protected bool IsKillLocked() => killLockedIn;

        /// <summary>A kill cast starts its cooldown: the kill is locked in.</summary>
        protected void LockedInKillCast() => killLockedIn = true;

        /// <summary>The kill is no longer locked in, and the lock goes back to lasting one round.</summary>
        protected void ResetLockedInKillCast()
        {
            killLockedIn = false;
            Killtions = 1;
        }

        /// <summary>
        /// An ability button on the HUD, named, calling onClick, showing the sprite and starting on
        /// its cooldown; a bound key shows on it and makes it glow longer once ready.
        /// </summary>
        protected UICooldownButton LoadButton(string _name, UnityAction _onClick, InputManager.EInputAction_GameControls _bind, Sprite _sprite, float _cooldown = 5f)
        {
            var button = UIElementRepository.CreateElement<UICooldownButton>(_onClick, _sprite);
            button.name = _name;

            var binding = InputManager.Instance.GetBinding(_bind);
            if (binding != null)
            {
                button.SetKeybind(new HideTextOnClickUIKeybind(binding, 1));
                button.SetGlowTimeFrame(0f, 2f, 1f, 2f);
            }
            else
                button.SetGlowTimeFrame();

            button.StartCooldown(_cooldown);
            return button;
        }

        /// <summary>The players wearing a cloak.</summary>
        protected IEnumerable<PlayableEntity> GetPlayersWithCloak() =>
            PlayableEntity.PlayableEntities.Values.Where(p => p != null && p.Equipment.GetEquipped(CloakEquipmentId) != null).ToList();

        public override void OnStartRound()
        {
            usedAbility = false;
            base.OnStartRound();
        }

        public override void OnEndRound()
        {
            usedAbilityOnRoundEnd = usedAbility;
            base.OnEndRound();
        }
    }
}
