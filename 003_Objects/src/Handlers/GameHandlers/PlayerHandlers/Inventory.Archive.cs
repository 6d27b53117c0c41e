using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The local player's archive of card art: the decals and geese the cards drawn mid-game show,
    /// by their number.
    /// </summary>
    public partial class Inventory
    {
        [SerializeField] private List<ArchiveItemAsset> midGameDecals = new List<ArchiveItemAsset>();
        [SerializeField] private List<ArchiveItemAsset> midGameGeese = new List<ArchiveItemAsset>();

        private static Inventory local;

        /// <summary>The local player's inventory (the one in the scene); none when there is none.</summary>
        public static Inventory instance => local != null ? local : local = FindObjectOfType<Inventory>();

        /// <summary>The decal art of the number; a blank item when the archive has none.</summary>
        public ArchiveItemAsset fetchMidGameDecalData(int decal) => Fetch(midGameDecals, decal);

        /// <summary>The goose art of the number; a blank item when the archive has none.</summary>
        public ArchiveItemAsset fetchMidGameGooseData(int goose) => Fetch(midGameGeese, goose);

        private static ArchiveItemAsset Fetch(List<ArchiveItemAsset> items, int index) =>
            index >= 0 && index < items.Count && items[index] != null ? items[index] : new ArchiveItemAsset();
    }
}
