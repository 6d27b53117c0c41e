using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// Carries a bomb that goes off on its holder unless it is handed on in time.
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.Bomber)]
    public class Bomber : ClassicRole
    {
        /// <summary>Seconds a held bomb takes to go off.</summary>
        public const float FUSE_SECONDS = 15f;

        public override string Name => "Bomber";
        public override string SpotlightText => "Hand the bomb on before it goes off.";
        public override Color Color => new Color(0.55f, 0f, 0f);
        protected override bool CanVent => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => false;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;
        public override string TeamName => "Bomber";
        public override string EjectionText => "was the Bomber.";

        /// <summary>A bomber with modifiers: its bomb doesn't go off on a timer once handed on.</summary>
        public bool IsModded => MyModifiers.Count > 0;

        /// <summary>Lights the fuse of the held bomb.</summary>
        public void LightFuse()
        {
            if (!bombed) return;
            boomOnCombust = true;
            Invoke(nameof(Invoke_Boom), FUSE_SECONDS);
        }

        /// <summary>The bomb goes off: its holder dies.</summary>
        public void Invoke_Boom()
        {
            if (!bombed) return;

            bombed = false;
            boomOnCombust = false;
            if (bomb != null) bomb.SetActive(false);
            if (Owner != null)
            {
                Owner.bombed = false;
                Owner.TurnIntoGhost(EDeathReason.Exploded);
            }
        }
    }
}
