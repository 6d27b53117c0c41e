using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// A selectable bubble with a label, a parameter line (such as a price) and an on/off switch.
    /// </summary>
    public partial class GenericBubble : MonoBehaviour
    {
        [SerializeField] private TMP_Text label;
        [SerializeField] private TMP_Text parameterText;
        [SerializeField] private GameObject switchOn;

        public string Text
        {
            get => label != null ? label.text : string.Empty;
            set
            {
                if (label != null)
                    label.text = value;
            }
        }

        /// <summary>
        /// Shows the given parameters on the bubble's parameter line.
        /// </summary>
        public void GetStringParameters(string parameters)
        {
            if (parameterText != null)
                parameterText.text = parameters;
        }

        public void ToggleSwitch(bool isOn)
        {
            if (switchOn != null)
                switchOn.SetActive(isOn);
        }
    }
}
