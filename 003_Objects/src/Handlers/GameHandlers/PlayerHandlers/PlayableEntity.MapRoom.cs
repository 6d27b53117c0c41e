using Objects.UI;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The 2D and 3D bodies; an entity with a 3D body is shown by it.</summary>
        public PlayerBody Body2D;
        public PlayerBody Body3D;
        public bool is3dObject => Body3D != null;

        /// <summary>The map room the entity stands in, or null outside every room.</summary>
        public MapRoom Room() => MapRoom.Get(RoomName);
    }

    /// <summary>One of a player's bodies; its audio source plays the player's voice and steps.</summary>
    public partial class PlayerBody : MonoBehaviour
    {
        public AudioSource SampleAudioSource;
    }
}
