using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>Keeps a UI element placed for the screen's aspect.</summary>
    public class AspectPosition : MonoBehaviour
    {
    }

    /// <summary>Marks a dummy standing in for a player.</summary>
    public class DummyPlayer : MonoBehaviour
    {
    }

    /// <summary>Marks the base of a player's vision.</summary>
    public class BaseVision : MonoBehaviour
    {
    }
}
