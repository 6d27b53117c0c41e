using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The roles a player can hold in the corruption mode.
    /// </summary>
    public enum ERole
    {
        NONE,
        Explorer
    }

    /// <summary>
    /// The player's body: its sound sources and the light cone it sees by.
    /// </summary>
    public partial class PlayerCharacter : MonoBehaviour
    {
        public AudioSource[] sfx;
        [SerializeField] private LightCone lightCone;

        public LightCone GetLightCone() => lightCone;
    }

    public class LightCone : MonoBehaviour
    {
        public Renderer lightCone;
    }

    /// <summary>
    /// The shadows cast around the local player; corruption lengthens them.
    /// </summary>
    public class ShadowCast2D : MonoBehaviour
    {
        public static ShadowCast2D Instance { get; private set; }

        public float shadowLength;

        private void Awake() => Instance = this;
    }
}
