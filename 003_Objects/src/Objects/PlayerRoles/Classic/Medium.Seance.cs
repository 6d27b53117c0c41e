using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Objects.PlayerRoles.Classic
{
    public partial class Medium
    {
        /// <summary>The seance button shows while the medium lives, and can be used once it has cooled down.</summary>
        private void UpdateMediumButton()
        {
            if (button == null) return;
            if (button.gameObject.activeSelf != IsAlive) button.gameObject.SetActive(IsAlive);
        }

        /// <summary>The living players holding a killing role.</summary>
        private List<PlayableEntity> GetImpostorTargets() => PlayableEntity.PlayableEntities.Values
            .Where(e => e != null && e.IsAlive && e.Role != null && e.Role.IsKiller())
            .ToList();

        /// <summary>The seance is spent: the button can't be used until the next round.</summary>
        private void DisableButton()
        {
            if (button != null) button.isInteractable = false;
        }
    }
}
