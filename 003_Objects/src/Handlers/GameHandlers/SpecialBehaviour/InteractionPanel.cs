using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
    /// <summary>
    /// A panel the player opens by interacting with something of the map; one of each kind is
    /// open at a time, and cancelling the interaction closes it.
    /// </summary>
    public abstract class InteractionPanel<T> : MonoBehaviour where T : InteractionPanel<T>
    {
        /// <summary>The panel of the kind open now; null when none is.</summary>
        public static T Current { get; private set; }

        public void Open()
        {
            Current = (T)this;
            gameObject.SetActive(true);
        }

        /// <summary>Closes the open panel of the kind.</summary>
        public static void CancelInteraction()
        {
            if (Current != null)
                Current.gameObject.SetActive(false);
            Current = null;
        }
    }

    /// <summary>The panel a dead player is brought back from.</summary>
    public class ResurrectionPanel : InteractionPanel<ResurrectionPanel>
    {
    }

    /// <summary>The shuttle's panels: activating it, entering its code, and its emergency.</summary>
    public class ShuttleActivationPanel : InteractionPanel<ShuttleActivationPanel>
    {
    }

    public class ShuttleCodePanel : InteractionPanel<ShuttleCodePanel>
    {
    }

    public class ShuttleEmergencyPanel : InteractionPanel<ShuttleEmergencyPanel>
    {
    }
}
