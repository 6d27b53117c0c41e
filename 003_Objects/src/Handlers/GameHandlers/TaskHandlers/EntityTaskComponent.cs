using Objects.UI;
using UnityEngine;

namespace Handlers.GameHandlers.TaskHandlers
{
    /// <summary>
    /// A player's task part: the room colours it cycles through and the one selected now.
    /// </summary>
    public partial class EntityTaskComponent : MonoBehaviour
    {
        public RoomColours[] ColorOrder = new RoomColours[0];
        public int CandidateSelection;
    }
}
