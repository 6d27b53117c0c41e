using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// The podium figure's labels (its index, id, uid, friend info, experience), its body colour and
    /// burst, and the cosmetics stored for the figures of each part a screen gives.
    /// </summary>
    public partial class TransitionPlayerHandler
    {
        /// <summary>The parts a figure plays on a screen, each with its own stored cosmetics.</summary>
        public enum ECosmeticRoles
        {
            KickedPlayer,
            LastToLose
        }

        private struct StoredCosmetics
        {
            public string clothesId;
            public string hatId;
            public string eyesId;
            public bool facingRight;
        }

        private static readonly Dictionary<ECosmeticRoles, StoredCosmetics> storedCosmetics = new Dictionary<ECosmeticRoles, StoredCosmetics>();

        /// <summary>The page of the unlockables' panels shown on the figures.</summary>
        public static int UnlockablePanel { get; private set; }

        public TextMeshProUGUI userIndex;
        public TextMeshProUGUI id;
        public TextMeshProUGUI uids;
        public TextMeshProUGUI friendInfo;
        public TextMeshProUGUI currentXp;
        public TextMeshProUGUI previousXp;

        /// <summary>The kind of the handler the figure came from (for an ally request).</summary>
        public int originPlayerHandlerType;

        public int previousRank;

        /// <summary>The delay (in seconds, negative to start early) of the figure's confetti burst.</summary>
        public float burstDelay;

        public Image bodyColor;

        /// <summary>The part the figure plays (whose stored cosmetics it wears).</summary>
        public ECosmeticRoles cosmeticRole = ECosmeticRoles.LastToLose;

        /// <summary>Stores the cosmetics of a part, and puts them on the figures playing it.</summary>
        public static void SetCosmeticIds(ECosmeticRoles role, string clothesId, string hatId, string eyesId, bool facingRight)
        {
            storedCosmetics[role] = new StoredCosmetics { clothesId = clothesId, hatId = hatId, eyesId = eyesId, facingRight = facingRight };
            foreach (TransitionPlayerHandler handler in FindObjectsOfType<TransitionPlayerHandler>())
            {
                if (handler.cosmeticRole == role)
                    handler.WearStoredCosmetics();
            }
        }

        /// <summary>Shows the page of the unlockables' panels, and dresses every figure in its part's stored cosmetics.</summary>
        public static void UpdateUnlockablePanels(int panel)
        {
            UnlockablePanel = panel;
            foreach (TransitionPlayerHandler handler in FindObjectsOfType<TransitionPlayerHandler>())
                handler.WearStoredCosmetics();
        }

        private void WearStoredCosmetics()
        {
            if (!storedCosmetics.TryGetValue(cosmeticRole, out StoredCosmetics cosmetics))
                return;
            facingRight = cosmetics.facingRight;
            if (!string.IsNullOrEmpty(cosmetics.clothesId)) CheckClothesSprite(cosmetics.clothesId);
            if (!string.IsNullOrEmpty(cosmetics.hatId)) CheckHatSprite(cosmetics.hatId);
            if (!string.IsNullOrEmpty(cosmetics.eyesId)) CheckEyesSprite(cosmetics.eyesId);
        }
    }
}
