using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;

namespace Handlers.Sandbox
{
    /// <summary>
    /// The unlockables each cosmetic tab of the sandbox lists: the game's unlockables of the types
    /// the tab stands for.
    /// </summary>
    public static class SandboxUnlockableMapping
    {
        private static readonly Dictionary<string, UnlockableType[]> tabTypes = new Dictionary<string, UnlockableType[]>
        {
            { nameof(ECosmeticTab.Skins), new[] { UnlockableType.SKIN } },
            { nameof(ECosmeticTab.SkinTones), new[] { UnlockableType.SKIN } },
            { nameof(ECosmeticTab.Colors), new[] { UnlockableType.BODIES, UnlockableType.L_Body, UnlockableType.L_Body_L } },
            { nameof(ECosmeticTab.CosmeticBanner), new[] { UnlockableType.BANNERS } },
            { nameof(ECosmeticTab.CosmeticCard), new[] { UnlockableType.CARDS } },
            {
                nameof(ECosmeticTab.CosmeticBundle), new[]
                {
                    UnlockableType.HEAD_TOP, UnlockableType.HEAD_BOTTOM, UnlockableType.ACCESORIES_HAT,
                    UnlockableType.ACCESORIES_FACE, UnlockableType.ACCESORIES_FACE_COVERING, UnlockableType.HATS
                }
            }
        };

        /// <summary>The first tab (its ECosmeticTab name) listing the unlockable type (by name); null when none does.</summary>
        public static string GetTabOfType(string unlockableType) =>
            tabTypes.FirstOrDefault(t => t.Value.Any(type => type.ToString() == unlockableType)).Key;

        /// <summary>The game's unlockables the tab (by its ECosmeticTab name) lists; none for another tab.</summary>
        public static List<UnlockableInfo> GetUnlockablesForType(string tabType)
        {
            if (tabType == null || !tabTypes.TryGetValue(tabType, out UnlockableType[] types))
                return new List<UnlockableInfo>();
            return Globals.Instance.allUnlockables.Values.Where(u => u != null && types.Contains(u.type)).ToList();
        }
    }

    /// <summary>
    /// Where the sandbox's cosmetic models go on the preview body: the body part for each model
    /// (by the model's name, or "entity type/model name").
    /// </summary>
    public class SandboxCosmeticsMapping : Singleton<SandboxCosmeticsMapping>
    {
        [System.Serializable]
        public class ModelPart
        {
            public string model;
            public string bodyPart;
        }

        [SerializeField] private List<ModelPart> modelParts = new List<ModelPart>();

        public Dictionary<string, string> GetMapping()
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            foreach (ModelPart part in modelParts)
                mapping[part.model] = part.bodyPart;
            return mapping;
        }
    }
}
