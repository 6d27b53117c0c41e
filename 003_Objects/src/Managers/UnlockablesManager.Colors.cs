using System;
using System.Collections.Generic;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The cosmetics' coloured sprites by key (the cosmetic's id and the colour), each loaded from
    /// the resources when asked; the suspect ids; and the check of a cosmetic's job.
    /// </summary>
    public partial class UnlockablesManager
    {
        /// <summary>A key's sprite, loaded from Resources/Unlockables/Colors/KEY on each call.</summary>
        public class ColorSpriteTable : Dictionary<string, Func<Sprite>>
        {
            public new Func<Sprite> this[string key]
            {
                get => TryGetValue(key, out Func<Sprite> sprite) ? sprite : () => Resources.Load<Sprite>("Unlockables/Colors/" + key);
                set => base[key] = value;
            }
        }

        public readonly ColorSpriteTable unlockableColorDictionary = new ColorSpriteTable();

        /// <summary>The ids of the suspect accounts (shown in the suspects' looks).</summary>
        public readonly HashSet<string> suspectIds = new HashSet<string>();

        /// <summary>The cosmetics whose job (their colour form) is not done.</summary>
        public readonly HashSet<string> unformedIds = new HashSet<string>();

        public bool IdIsSuspect(string uid) => uid != null && suspectIds.Contains(uid);

        /// <summary>Whether the cosmetic's colour form is done (so its coloured sprite can show).</summary>
        public bool FormJobCheck(string uid) => uid != null && !unformedIds.Contains(uid);
    }
}
