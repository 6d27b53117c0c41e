using System;
using System.Collections;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// The match's events a role has hooks for: the game's start, the rounds' start and end, and its holder's death.
    /// </summary>
    public abstract partial class GGDRole
    {
        private GameManager hookedGame;

        /// <summary>The role hears the running game's start, rounds and deaths (once a game).</summary>
        private void HookGameEvents()
        {
            var game = GameManager.Instance;
            if (game == null || hookedGame == game) return;
            hookedGame = game;
            game.OnGameStart += GameStarted;
            game.OnRoundStart += RoundStarted;
            game.OnRoundStop += RoundStopped;
            game.OnPlayerDeath += PlayerDied;
        }

        /// <summary>Whether the role still plays here: its holder holds it, and it is on (on its holder's machine).</summary>
        private bool InPlay => this != null && enabled && Owner != null && ReferenceEquals(Owner.PlayerRole, this);

        /// <summary>
        /// Runs a start hook on the next frame: a role dealt as the game starts has made its buttons (in its Start) by then.
        /// </summary>
        private void AfterStart(Action hook)
        {
            if (InPlay) StartCoroutine(RunAfterStart(hook));
        }

        private IEnumerator RunAfterStart(Action hook)
        {
            yield return null;
            if (InPlay) hook();
        }

        /// <summary>
        /// A role given while a round runs (not dealt as the game starts) runs what a dealt role ran at the game's and the
        /// round's start, once its Start has made its buttons.
        /// </summary>
        public void StartInRunningRound()
        {
            AfterStart(OnStartGame);
            AfterStart(OnStartRound);
        }

        private void GameStarted() => AfterStart(OnStartGame);

        private void RoundStarted(bool isFirstRound) => AfterStart(OnStartRound);

        private void RoundStopped()
        {
            if (InPlay) OnEndRound();
        }

        private void PlayerDied(bool isKillerKnown, PlayableEntity killer, PlayableEntity killed)
        {
            if (InPlay && killed == Owner) OnDeath(killed.DeathReason);
        }
    }
}
