using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The name tag shown over an entity: the name and role texts, its offset from the entity and the
    /// name effects (alien or unspeakable styles).
    /// </summary>
    public class PlayerNameTextRefs : MonoBehaviour
    {
        [SerializeField] private TMP_Text nameText;
        [SerializeField] private TMP_Text roleText;
        [SerializeField] private Color defaultColor = Color.white;
        [SerializeField] private NameEffects nameEffects;

        public Color DefaultColor => defaultColor;

        public TMP_Text NameText => nameText;

        public void SetLabel(string label) => NameRole = label;

        /// <summary>
        /// The role line under the name; an empty role hides the line.
        /// </summary>
        public string NameRole
        {
            get => roleText != null ? roleText.text : string.Empty;
            set
            {
                if (roleText == null)
                    return;
                roleText.text = value;
                roleText.gameObject.SetActive(!string.IsNullOrEmpty(value));
            }
        }

        public void SetColor(Color color)
        {
            if (nameText != null)
                nameText.color = color;
        }

        public bool Active
        {
            get => gameObject.activeSelf;
            set => gameObject.SetActive(value);
        }

        public void SetOffset(Vector3 offset) => transform.localPosition = offset;

        public void SetOffset(float x, float y, float z) => SetOffset(new Vector3(x, y, z));

        /// <summary>
        /// Moves the tag vertically only.
        /// </summary>
        public void SetOffset(float y) => SetOffset(transform.localPosition.x, y, transform.localPosition.z);

        public void ToggleEffectsDisplayType(NameEffects.NameDisplayType displayType)
        {
            if (nameEffects != null)
                nameEffects.SetDisplayType(displayType);
        }
    }
}
