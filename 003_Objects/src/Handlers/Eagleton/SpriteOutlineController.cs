using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.Eagleton
{
    /// <summary>
    /// Outlines the sprites under an object: the outline is a float property ("_Outline", 1 on and
    /// 0 off) of each sprite's material, set for every sprite but those ignored.
    /// </summary>
    public class SpriteOutlineController : MonoBehaviour
    {
        private const string OutlineProperty = "_Outline";

        /// <summary>Sprites that are never outlined; null outlines them all.</summary>
        public SpriteRenderer[] ignoreMask;

        /// <summary>Other objects outlined together with this one.</summary>
        [SerializeField] private SpriteOutlineController[] group = new SpriteOutlineController[0];

        private readonly List<SpriteRenderer> renderers = new List<SpriteRenderer>();
        private bool outlined;

        public bool IsOutlined => outlined;

        private void Awake() => UpdateRenderers();

        /// <summary>Collects the sprites to outline again and shows the current outline on them.</summary>
        public void UpdateRenderers()
        {
            renderers.Clear();
            renderers.AddRange(GetComponentsInChildren<SpriteRenderer>(true).Where(r => ignoreMask == null || !ignoreMask.Contains(r)));
            Apply();
        }

        /// <summary>Turns the outline of this object and its group on or off.</summary>
        public void ToggleGroupOutline(bool on)
        {
            SetOutline(on);
            foreach (var member in group)
                if (member != null && member != this)
                    member.SetOutline(on);
        }

        private void SetOutline(bool on)
        {
            outlined = on;
            Apply();
        }

        private void Apply()
        {
            foreach (var spriteRenderer in renderers)
                if (spriteRenderer != null && spriteRenderer.material != null)
                    spriteRenderer.material.SetFloat(OutlineProperty, outlined ? 1f : 0f);
        }
    }
}
