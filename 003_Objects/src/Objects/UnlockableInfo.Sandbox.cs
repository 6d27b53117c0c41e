using UnityEngine;

namespace Objects
{
    /// <summary>
    /// The unlockable as the sandbox's cosmetic grid shows it: its keyword, the prompts (names) it
    /// answers to, the unlockable it is a variant of, its default assets and where it sits.
    /// </summary>
    public partial class UnlockableInfo
    {
        /// <summary>The unlockable's keyword: its kind or its rarity group ("hats", "rares"...).</summary>
        public string uKeyword = "";

        /// <summary>The names the unlockable answers to; the first is its own.</summary>
        public string[] unlockablePrompts = new string[0];

        /// <summary>The unlockable this one is a variant of; null for a base unlockable.</summary>
        public UnlockableInfo unlockableInfo;

        /// <summary>The models the goose toon wears it with by default.</summary>
        public GameObject[] gooseToonDefaultAssets = new GameObject[0];

        /// <summary>How far its model is moved from the place of its slot.</summary>
        public Vector3 unlockableOffset;
    }
}
