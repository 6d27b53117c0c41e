using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game chat; the main manager keeps and removes it.
    /// </summary>
    public class ChatManager : MonoBehaviour
    {
    }
}
