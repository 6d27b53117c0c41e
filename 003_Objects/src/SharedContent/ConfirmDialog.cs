using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SharedContent
{
    /// <summary>A question with its confirm and cancel buttons.</summary>
    public class ConfirmDialog : MonoBehaviour
    {
        public TMP_Text messageText;
        public Button confirmButton;
        public TMP_Text confirmText;
        public Button cancelButton;
        public TMP_Text cancelText;
    }
}
