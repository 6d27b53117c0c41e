using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Something that changes what a player sees, by type.
    /// </summary>
    public class VisionBehaviour
    {
        public VisionBehaviour(string type) => Type = type;

        public string Type { get; }

        /// <summary>Whether the behaviour applies again after it ends.</summary>
        public bool Repeating = true;
    }

    /// <summary>A blur over the player's sight: its radius and colour.</summary>
    public class BlurryVision : VisionBehaviour
    {
        public const string TYPE = "BlurryVision";

        public BlurryVision() : base(TYPE) { }

        public float Radius = 20f;
        public Color Color = Color.clear;

        /// <summary>The entity's blur (added when it has none).</summary>
        public static BlurryVision GetFrom(PlayableEntity entity)
        {
            if (entity.Vision.GetBehaviour(TYPE) is BlurryVision blur) return blur;
            blur = new BlurryVision();
            entity.Vision.AddBehaviour(blur);
            return blur;
        }
    }

    /// <summary>The player sees nothing.</summary>
    public class BlindVision : VisionBehaviour
    {
        public const string TYPE = "BlindVision";

        public BlindVision() : base(TYPE) { }
    }

    /// <summary>
    /// What a player sees: the behaviours on its sight, and the flash over it.
    /// </summary>
    public class PlayerVision
    {
        private readonly List<VisionBehaviour> behaviours = new List<VisionBehaviour>();

        public IReadOnlyList<VisionBehaviour> Behaviours => behaviours;

        public Color FlashColor { get; private set; } = Color.clear;

        public void AddBehaviour(VisionBehaviour behaviour)
        {
            if (behaviour != null && !behaviours.Contains(behaviour)) behaviours.Add(behaviour);
        }

        public VisionBehaviour GetBehaviour(string type) => behaviours.FirstOrDefault(b => b.Type == type);

        /// <summary>Takes the behaviours of the type off; unless keepRepeating is false, repeating ones stay.</summary>
        public void RemoveBehaviour(string type, bool keepRepeating) =>
            behaviours.RemoveAll(b => b.Type == type && (!keepRepeating || !b.Repeating));

        /// <summary>Flashes the colour over the sight at the strength, fading over the seconds given, for the duration.</summary>
        public IEnumerator Flash(Color color, float strength, float fadeSeconds, float duration)
        {
            for (float t = 0f; t < duration; t += Time.deltaTime)
            {
                float alpha = strength * (fadeSeconds > 0f ? Mathf.Clamp01(1f - t / fadeSeconds) : 1f);
                FlashColor = new Color(color.r, color.g, color.b, alpha);
                if (alpha <= 0f) break;
                yield return null;
            }

            FlashColor = Color.clear;
        }
    }

    /// <summary>
    /// Damage done to an entity: by whom, how much, and by what kind of entity.
    /// </summary>
    public class DamageData
    {
        public DamageData(PlayableEntity source, float amount, EPlayableEntityType sourceType)
        {
            Source = source;
            Amount = amount;
            SourceType = sourceType;
        }

        public PlayableEntity Source { get; }
        public float Amount { get; }
        public EPlayableEntityType SourceType { get; }
    }

    /// <summary>
    /// The movement of a player driven by its role (its collider marks it as a player that moves).
    /// </summary>
    public class PlayerRoleMovement : MonoBehaviour
    {
        public PlayableEntity Entity => GetComponentInParent<PlayableEntity>();
    }

    /// <summary>
    /// A look a player can take: a plain outfit of one colour.
    /// </summary>
    public class Outfit
    {
        public Color Color;

        public static Outfit GenericOutfit(Color color) => new Outfit { Color = color };
    }
}
