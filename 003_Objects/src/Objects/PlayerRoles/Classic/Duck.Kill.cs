using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The duck's kill: its button, the players it picks from, and the kill timer.
    /// </summary>
    public partial class Duck
    {
        /// <summary>Set while the duck sabotages (its sabotage is being bought or runs).</summary>
        protected bool UseRippers;

        /// <summary>Seconds until the duck may kill again, and the cooldown a kill starts.</summary>
        protected float killTimer;
        protected float killTimerTarget;

        /// <summary>The entity the kill button is aimed at.</summary>
        protected PlayableEntity killButtonTarget;

        public UICooldownButton KillButton
        {
            get => killButton;
            set => killButton = value;
        }

        /// <summary>Every player in the match.</summary>
        protected List<PlayableEntity> AllPlayers => PlayerController.PlayerControllers.Values.Where(p => p != null).Cast<PlayableEntity>().ToList();

        /// <summary>The ids of the players holding a jester role.</summary>
        protected List<string> AllJesterPlayers => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e.PlayerRole != null && e.PlayerRole.GetType().Name == "Jester")
            .Select(e => e.UserID).ToList();

        /// <summary>Whether the local player sees the duck's impostor outline.</summary>
        public bool ImpostorOutlineSeenByMe { get; private set; }

        /// <summary>Whether the player of that id is linked to the duck (a cupid's pairs).</summary>
        public bool IsPlayerLinked(string playerId) => this is Cupid cupid && cupid.IsPlayerLinked(playerId);

        /// <summary>The local player sees the duck as an impostor (outlined red).</summary>
        public void SetImpostorOutlineSeenByMe()
        {
            ImpostorOutlineSeenByMe = true;
            Owner?.SetOutline(true, Color.red);
        }

        /// <summary>Counts the kill timer down, and shows it on the kill button.</summary>
        protected void UpdateKillButtonCooldown()
        {
            if (killTimer > 0f) killTimer = Mathf.Max(0f, killTimer - Time.deltaTime);
            if (killButton == null) return;
            killButton.isCoolingDown = killTimer > 0f;
            killButton.CooldownInSeconds = killTimer;
        }

        /// <summary>Seconds the high priest's shot text stays over the duck.</summary>
        public const float ShotIncrementFXDuration = 1.5f;

        /// <summary>Whether the kill timer runs.</summary>
        protected bool isCoolingDown => killTimer > 0f;

        /// <summary>Seconds left of the kill timer.</summary>
        protected float CurrentCooldown => killTimer;

        /// <summary>Shows the text over the duck for a moment (the artifacts gathered toward a shot).</summary>
        protected void PlayHighPriestShotIncrementFX(string text)
        {
            var fx = new GameObject("High Priest Shot Increment");
            fx.transform.SetParent(Owner != null ? Owner.transform : transform, false);
            fx.transform.localPosition = Vector3.up;
            fx.AddComponent<TMPro.TextMeshPro>().text = text;
            Destroy(fx, ShotIncrementFXDuration);
        }
    }
}
