using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// Marks a player and takes it to the cage; the bomb it carries goes off on the kidnapped
    /// player unless someone takes it over.
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.Kidnapper)]
    public class Kidnapper : ClassicRole
    {
        /// <summary>Seconds the carried bomb takes to go off.</summary>
        public const float FUSE_SECONDS = 20f;

        /// <summary>The kidnapper of the match, once its role has started.</summary>
        public static Kidnapper instance;

        public override string Name => "Kidnapper";
        public override string SpotlightText => "Take your target to the cage.";
        public override Color Color => new Color(0.4f, 0.2f, 0.6f);
        protected override bool CanVent => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => true;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;
        public override string TeamName => "Kidnapper";
        public override string EjectionText => "was the Kidnapper.";

        public override void Start()
        {
            instance = this;
            base.Start();
        }

        public override void OnDestroy()
        {
            if (instance == this) instance = null;
            base.OnDestroy();
        }

        /// <summary>Puts the mark button on a cooldown of the given seconds.</summary>
        public void SetBombCooldown(float seconds) => SetMarkButtonCooldown(seconds);

        /// <summary>Lights the fuse of the carried bomb.</summary>
        public void LightFuse()
        {
            if (!bombed) return;
            boomOnCombust = true;
            Invoke(nameof(Invoke_Explode), FUSE_SECONDS);
        }

        /// <summary>The bomb goes off on the kidnapped player (the holder, when nobody is kidnapped).</summary>
        public void Invoke_Explode()
        {
            if (!bombed) return;

            bombed = false;
            boomOnCombust = false;
            if (bomb != null) bomb.SetActive(false);

            var victim = KidnappedMarker.instance != null && KidnappedMarker.instance.TryGetKidnappedPlayerEntity(out PlayableEntity kidnapped)
                ? kidnapped
                : Owner;
            if (victim != null) victim.TurnIntoGhost(EDeathReason.Exploded);
        }
    }
}
