using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The look a first-person entity was assigned: its portrait.</summary>
    public class AssignedAppearance
    {
        public Sprite portraitSprite;
    }

    /// <summary>The first-person entity: the local one, its body's look, and the look it was assigned.</summary>
    public partial class FirstPersonEntity
    {
        [SerializeField]
        private SpriteRenderer bodyVisual;

        public readonly AssignedAppearance GetAssignedAppearance = new AssignedAppearance();

        /// <summary>The local player's first-person entity; null while there is none.</summary>
        public static FirstPersonEntity LocalEntity => PlayableEntity.Instance as FirstPersonEntity;

        /// <summary>The entity's body (its sprite; the entity itself when it has none).</summary>
        public Component BodyVisual => bodyVisual != null ? bodyVisual : (Component)this;
    }
}
