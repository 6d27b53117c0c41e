using UnityEngine;

namespace UI.GUI
{
    /// <summary>
    /// The menus' colours.
    /// </summary>
    public static class GameSetting
    {
        /// <summary>The call-to-action colour (a bubble's backing).</summary>
        public static readonly Color COLOR_CTA = new Color(1f, 0.78f, 0.2f, 1f);
        public static readonly Color COLOR_UI_WHITE = Color.white;
        /// <summary>A bubble's picture while another bubble is chosen.</summary>
        public static readonly Color COLOR_HOVER_BUBBLE = new Color(1f, 1f, 1f, 0.6f);
    }
}
