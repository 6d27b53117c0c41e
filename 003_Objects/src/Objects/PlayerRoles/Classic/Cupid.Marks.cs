using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Cupid
    {
        /// <summary>Whether cupid may mark now (alive, and the target passed): the marks left decide the rest.</summary>
        private bool CanMark(bool targetAllowed) => targetAllowed && IsAlive;

        /// <summary>The mark button's sprite (the second mark has its own).</summary>
        private Sprite GetMarkButtonSprite() => ResourceHandler.GetSprite(markedOne ? "CupidMarkSecondButton.png" : "CupidMarkButton.png");

        /// <summary>Unlinks every pair cupid made.</summary>
        private void ClearAllMarks()
        {
            if (linkedPairs == null) return;
            foreach (var pair in linkedPairs.ToArray()) UnLinkPlayers(pair.first, pair.second);
            linkedPairs.Clear();
            ResetMark();
        }

        /// <summary>The player broken-hearted by its pair's death (the player of that id) dies of it.</summary>
        private void SetMurdered(EDeathReason reason, string deadPlayerId)
        {
            if (Owner == null || Owner.IsDead) return;
            Owner.Data.KillerId = deadPlayerId;
            Owner.TurnIntoGhost(reason);
        }
    }
}
