using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Cosmetics hidden on the player: a cosmetic is hidden while anything (each by its id) hides
    /// it, and shown again once none does.
    /// </summary>
    public partial class PlayerController
    {
        private readonly Dictionary<EHideableCosmeticType, HashSet<byte>> cosmeticHiders = new Dictionary<EHideableCosmeticType, HashSet<byte>>();

        /// <summary>
        /// Hides (or stops hiding, by the same id) the cosmetic of the kind: the player's child
        /// object of the kind's name.
        /// </summary>
        public void HideCosmetic(EHideableCosmeticType cosmetic, byte hiderId, bool hide)
        {
            if (!cosmeticHiders.TryGetValue(cosmetic, out HashSet<byte> hiders))
                cosmeticHiders[cosmetic] = hiders = new HashSet<byte>();
            if (hide)
                hiders.Add(hiderId);
            else
                hiders.Remove(hiderId);

            Transform cosmeticObject = transform.Find(cosmetic.ToString());
            if (cosmeticObject != null)
                cosmeticObject.gameObject.SetActive(hiders.Count == 0);
        }
    }
}
