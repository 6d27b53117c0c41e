using Handlers.GameHandlers.PlayerHandlers;
using Managers;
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

        public void Enable(PlayableEntity player)
        {
            User = player;
            SetFeature(true);
        }

        public void Disable(PlayableEntity player)
        {
            if (player == User) User = null;
            SetFeature(false);
        }

        /// <summary>On (by the map's Enable, or replicated), the passages open, to the local player where no other has them.</summary>
        public override void OnFeatureEnable()
        {
            User ??= PlayerManager.LocalEntity;
            SetPassages(true);
        }

        public override void OnFeatureDisable() => SetPassages(false);

        private void SetPassages(bool open)
        {
            foreach (var passage in passages)
                if (passage != null) passage.SetActive(open);
        }
    }
}
