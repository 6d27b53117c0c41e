using TMPro;
using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>The chat screen of a party panel, where the panel writes what happens.</summary>
    public class ChatText : MonoBehaviour
    {
        public TextMeshProUGUI screenText;
    }
}
