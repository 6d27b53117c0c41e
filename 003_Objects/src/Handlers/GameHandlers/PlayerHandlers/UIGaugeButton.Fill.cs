using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIGaugeButton
    {
        private Image fillerImage;

        /// <summary>The gauge's fill, drawn over the button (made the first time it is asked for).</summary>
        public Image filler
        {
            get
            {
                if (fillerImage != null) return fillerImage;
                var fill = new GameObject("Filler");
                fill.transform.SetParent(transform, false);
                fillerImage = fill.AddComponent<Image>();
                fillerImage.type = Image.Type.Filled;
                return fillerImage;
            }
        }
    }
}
