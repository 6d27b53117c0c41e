using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// Secret passages of the map: Enable opens them to a player, Disable shuts them. The map sets
    /// IsEnabled itself, apart from the feature's replicated state.
    /// </summary>
    public class PassageWaysMapFeature : MapFeature
    {
        [Header("Passage Ways")]
        [SerializeField]
        GameObject[] passages = new GameObject[0];

        public new bool IsEnabled { get; set; }

        /// <summary>The player the passages are open to, or null while shut.</summary>
        public PlayableEntity User { get; private set; }

        public void Enable(PlayableEntity player) => SetPassages(player, true);

        public void Disable(PlayableEntity player) => SetPassages(player == User ? null : User, false);

        private void SetPassages(PlayableEntity user, bool open)
        {
            User = user;
            foreach (var passage in passages)
                if (passage != null) passage.SetActive(open);
        }
    }
}
