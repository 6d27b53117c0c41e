using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>What an entity is doing: playing, exploring, an AI watching or seeing, spectating, or done.</summary>
    public class EntityState
    {
        public enum Player
        {
            PLAY,
            EXPLORE,
            MONITOR_AI,
            VISION_AI,
            SPECTATE,
            SPECTATE_REVIVE,
            GAME_END
        }

        public Player state = Player.PLAY;

        public void Set(Player newState) => state = newState;
    }

    /// <summary>The object an entity's sprite is bound to (follows), and its transform.</summary>
    public class BindableSprite : MonoBehaviour
    {
        public GameObject bindable;

        public Transform GetTransform() => bindable != null ? bindable.transform : transform;
    }

    /// <summary>The third-person controls of a player: whether the player steers, whether it is on the ground, and the camera size a forced jump takes.</summary>
    public class ThirdPersonPlayerController : MonoBehaviour
    {
        public bool groundCheck = true;
        public float forcedJumpCam;

        public bool IsController { get; private set; } = true;

        /// <summary>The player steers or not: its input moves it or not (a ride's seat takes it and gives it back).</summary>
        public void SetIsController(bool isController)
        {
            IsController = isController;
            GetComponent<PlayerController>().moveable = isController;
        }
    }

    /// <summary>
    /// An AI entity of a map (a monitor or a seeing AI): its jammer, its movement, its fade, its
    /// sight, and its death.
    /// </summary>
    public partial class AIEntity : AIController
    {
        public class JammerModule
        {
            public bool jammerIsActive;
        }

        public class FadeReducer
        {
            public float Alpha { get; private set; } = 1f;
            public bool Skipped { get; private set; }

            public void Skip() => Skipped = true;

            public void SetAlpha(float alpha) => Alpha = alpha;
        }

        /// <summary>What the AI sees with, and how.</summary>
        public class Handlers
        {
            public VisionHandler vision = new VisionHandler();
        }

        public readonly JammerModule jammerModule = new JammerModule();
        public readonly FadeReducer fadeReducer = new FadeReducer();
        public readonly Handlers handlers = new Handlers();
        public AIMovementBehaviour aiMovementBehaviour;
        public GameObject displayHideAndSeekAI;
        /// <summary>The egg the AI guards.</summary>
        public EggSpawn eggSpawn;
        public bool invincible;
        public bool sabotaged;

        public bool IsSabotaged() => sabotaged;

        /// <summary>The AI dies: it is dead and no longer shown.</summary>
        public void OnDeath()
        {
            SetDead(true);
            gameObject.SetActive(false);
        }
    }

    /// <summary>What an AI sees: its sight object and the conditions of its sight (flags).</summary>
    public class VisionHandler
    {
        [System.Flags]
        public enum VisionFlags
        {
            NONE = 0,
            VISION_IN_VIEW = 1,
            VISION_OUT_OF_VIEW = 2
        }

        public AIVisionObject visionObject = new AIVisionObject();
        public VisionFlags flags;

        public bool HasVisionFlags(VisionFlags wanted) => (flags & wanted) == wanted;
    }

    /// <summary>The thing an AI's sight is drawn with, and whether it shows.</summary>
    public class AIVisionObject
    {
        public bool visible;

        public bool IsVisible() => visible;
    }

    /// <summary>How an AI moves; its movement can skip its update.</summary>
    public class AIMovementBehaviour : MonoBehaviour
    {
        public bool skipMovementUpdate;
    }

    /// <summary>An AI's orb: clicked to interact, with an indicator; every orb in play is listed.</summary>
    public class AIOrb : MonoBehaviour
    {
        public static readonly List<AIOrb> availableOrbs = new List<AIOrb>();

        public Collider2D clickCollider;
        [SerializeField] private GameObject indicator;

        private void OnEnable() => availableOrbs.Add(this);

        private void OnDisable() => availableOrbs.Remove(this);

        public void ClearIndicator()
        {
            if (indicator != null)
                indicator.SetActive(false);
        }
    }
}
