using System.Collections.Generic;
using Objects.PlayerRoles.Classic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// What the mark button shows: a bomb can be handed on, or nothing can be done.
    /// </summary>
    public enum MarkButtonState
    {
        Unavailable,
        CanBomb
    }

    /// <summary>
    /// A player as the classic roles see it: its entity, role, record, card and HUD.
    /// </summary>
    public class LocalGameplayPlayer
    {
        private static readonly Dictionary<PlayableEntity, LocalGameplayPlayer> players = new Dictionary<PlayableEntity, LocalGameplayPlayer>();

        /// <summary>This client's player; null before it has spawned.</summary>
        public static LocalGameplayPlayer Instance => PlayableEntity.Instance != null ? For(PlayableEntity.Instance) : null;

        /// <summary>The gameplay player of the entity (the same one on every call).</summary>
        public static LocalGameplayPlayer For(PlayableEntity entity)
        {
            if (entity == null) return null;
            if (!players.TryGetValue(entity, out var player)) players[entity] = player = new LocalGameplayPlayer(entity);
            return player;
        }

        private LocalGameplayPlayer(PlayableEntity entity)
        {
            Entity = entity;
            MyCardDisplayer = new CardDisplayer(this);
            hudCanvas = new HudCanvas();
        }

        public PlayableEntity Entity { get; }

        public string PlayerId => Entity.UserID;

        /// <summary>The classic role the player holds.</summary>
        public ClassicRole MyRole => Entity.PlayerRole as ClassicRole;

        public PlayerData Data => Entity.Data;

        public CardDisplayer MyCardDisplayer { get; }

        public HudCanvas hudCanvas;
    }

    /// <summary>
    /// The player's card on the table: whether it waits to be relieved (the meeting takes it off).
    /// </summary>
    public class CardDisplayer
    {
        private readonly LocalGameplayPlayer player;

        public CardDisplayer(LocalGameplayPlayer player) => this.player = player;

        public bool ToBeRelieved { get; private set; }

        public void SetToBeRelieved(bool relieved) => ToBeRelieved = relieved;
    }

    /// <summary>
    /// The player's HUD: the mark button's state and the bomb timer.
    /// </summary>
    public class HudCanvas
    {
        public MarkButtonState MarkButton { get; private set; } = MarkButtonState.Unavailable;

        public bool TimerShown { get; private set; }

        public void SetMarkButton(MarkButtonState state) => MarkButton = state;

        public void EnableTimer() => TimerShown = true;

        public void DisableTimer() => TimerShown = false;
    }
}
