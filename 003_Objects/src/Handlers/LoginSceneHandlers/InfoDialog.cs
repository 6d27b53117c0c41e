using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LoginSceneHandlers
{
    /// <summary>The login scene's information dialog: a message with its close and OK buttons.</summary>
    public class InfoDialog : MonoBehaviour
    {
        public TMP_Text messageText;
        public Button closeButton;
        public Button okButton;
    }
}
