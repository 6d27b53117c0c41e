/*
 * A circular notification with an icon and a text label drawn over a background and a border
 * image. Each SetLabel overload assigns the text and then sets the background and border to the
 * same size, taken from the label's RectTransform sizeDelta plus a fixed padding. SetLabelColor
 * and SetIcon change only the color or sprite and do not resize anything.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace UI.Notifications
{
    public partial class CircleNotification : NotificationBase
    {
        #region Variables

        /// <summary>
        /// Added to both width and height, so a 100 by 40 label gives a 120 by 60 background and
        /// border.
        /// </summary>
        private const float LABEL_PADDING = 20.0f;

        [Header("General")]
        [SerializeField] private Image icon = null;
        [SerializeField] private Image labelBackgroundBorder = null;
        [SerializeField] private Image labelBackground = null;
        [SerializeField] private TextMeshProUGUI label = null;

        #endregion

        #region Properties

        public Image Icon => icon;

        public Image Background => labelBackground;

        public Image Border => labelBackgroundBorder;

        public TextMeshProUGUI Text => label;

        #endregion

        #region Helpers

        public void SetLabel(string text)
        {
            label.text = text;
            RectTransform labelRect = label.GetComponent<RectTransform>();
            // This reads the RectTransform's sizeDelta as it is right after the text is set. It is
            // not a measured size of the rendered text.
            float labelWidth = labelRect.sizeDelta.x + LABEL_PADDING;
            float labelHeight = labelRect.sizeDelta.y + LABEL_PADDING;
            labelBackground.rectTransform.sizeDelta = new Vector2(labelWidth, labelHeight);
            labelBackgroundBorder.rectTransform.sizeDelta = new Vector2(labelWidth, labelHeight);
        }

        /// <summary>
        /// This does the same sizing as the overload above and also sets the text color before
        /// resizing.
        /// </summary>
        public void SetLabel(string text, Color color)
        {
            label.text = text;
            label.color = color;
            RectTransform labelRect = label.GetComponent<RectTransform>();
            float labelWidth = labelRect.sizeDelta.x + LABEL_PADDING;
            float labelHeight = labelRect.sizeDelta.y + LABEL_PADDING;
            labelBackground.rectTransform.sizeDelta = new Vector2(labelWidth, labelHeight);
            labelBackgroundBorder.rectTransform.sizeDelta = new Vector2(labelWidth, labelHeight);
        }

        /// <summary>
        /// Only the color changes, so the background and border keep their current size.
        /// </summary>
        public void SetLabelColor(Color color) => label.color = color;

        public void SetIcon(Sprite sprite) => icon.sprite = sprite;

        #endregion
    }
}
