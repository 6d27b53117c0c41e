using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// The falcon's kill: a kill button that kills the nearest player in reach (any side), then cools down.
    /// </summary>
    public partial class Falcon
    {
        /// <summary>Seconds the kill button cools down after a kill (as the duck's).</summary>
        public const float KILL_COOLDOWN = 50f;

        public override void Start()
        {
            base.Start();

            killButton = UICooldownButtonHandler.CreateUICooldownButton(this, KILL_COOLDOWN, ESprite.DuckHit, OnKillClick);
            killButton.OnTimerReady(true);
        }

        private void OnKillClick()
        {
            if (!killButton.IsReady || !SetKillTarget()) return;

            killButton.ActivateCooldown();
            DoKillTarget();
        }
    }
}
