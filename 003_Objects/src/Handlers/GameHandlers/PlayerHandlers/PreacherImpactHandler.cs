using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Marks a player the preacher preached to: the view id of the preacher.
    /// </summary>
    public class PreacherImpactHandler : MonoBehaviour
    {
        public int preacherPlayerId;
    }
}
