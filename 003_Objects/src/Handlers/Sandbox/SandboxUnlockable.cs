using System;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.Sandbox
{
    /// <summary>
    /// An unlockable the sandbox dresses the preview in, by its type and name; uName is the body
    /// kind its name holds (L or S, an ECosmetics name). As a cosmetic's extra piece it also has
    /// its model and colour buttons.
    /// </summary>
    [Serializable]
    public struct SandboxUnlockable
    {
        public string type;
        public string name;
        public CosmeticSandboxUnlockable cosmeticSandboxUnlockable;
        public Button[] colorButtons;

        public SandboxUnlockable(string type, string name)
        {
            this.type = type;
            this.name = name;
            cosmeticSandboxUnlockable = null;
            colorButtons = new Button[0];
        }

        public string uName => BodyKind(name);

        /// <summary>The first part of the name (split at '_') that names a body kind; null when none does.</summary>
        internal static string BodyKind(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            foreach (string part in name.Split('_'))
            {
                if (part.Length > 0 && part != ECosmetics.Max.ToString() && Enum.IsDefined(typeof(ECosmetics), part))
                    return part;
            }
            return null;
        }
    }

    /// <summary>
    /// A skin colour the sandbox dresses the preview in, by its type and name; uName is the body
    /// kind its name holds.
    /// </summary>
    [Serializable]
    public struct SandboxColor
    {
        public BaseUnlockablePrefabHandler.UnlockableType type;
        public string name;

        public SandboxColor(BaseUnlockablePrefabHandler.UnlockableType type, string name)
        {
            this.type = type;
            this.name = name;
        }

        public string uName => SandboxUnlockable.BodyKind(name);
    }
}
