using UnityEngine;

namespace Handlers.LobbyHandlers
{
    /// <summary>
    /// The yes/no prompt of the outfit preset panel.
    /// </summary>
    public class YesNoPromptHandler : MonoBehaviour
    {
    }
}
