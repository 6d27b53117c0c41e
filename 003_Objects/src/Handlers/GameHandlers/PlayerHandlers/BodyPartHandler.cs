using System.Linq;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>A part of an entity's body (its core, its head): the object, and the audio source it sounds from.</summary>
    public class BodyPart : MonoBehaviour
    {
        public BodyPartType type;
        public AudioSource audioSource;
    }

    /// <summary>An entity's body parts, found by type among its children.</summary>
    public partial class BodyPartHandler : MonoBehaviour
    {
        /// <summary>The entity's part of the type; null when it has none.</summary>
        public BodyPart GetBodyPart(BodyPartType type) =>
            GetComponentsInChildren<BodyPart>(true).FirstOrDefault(part => part.type == type);
    }
}
