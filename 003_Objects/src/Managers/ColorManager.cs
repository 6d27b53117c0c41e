using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The game's named colours, and the colour a sabotage puts over outlines while it runs.
    /// </summary>
    public static class ColorManager
    {
        public static readonly Color LightBlue = new Color(0.53f, 0.81f, 0.98f);
        public static readonly Color AngelOutlineColor = new Color(1f, 0.95f, 0.6f);

        /// <summary>The colour of the running sabotage; null while none runs.</summary>
        public static Color? SabotageColor { get; set; }

        /// <summary>The sabotage's colour while one runs, else the colour given.</summary>
        public static Color CurrentSabotageColorOverride(Color color) => SabotageColor ?? color;
    }
}
