using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIHandler
    {
        /// <summary>The UI's colour theme: its settings in use.</summary>
        public class ThemeSO
        {
            public class Setting
            {
                /// <summary>The colour of the UI's graphics (icons, texts over them).</summary>
                public Color graphicColor = Color.white;
            }

            public Setting currentSetting = new Setting();
        }

        public ThemeSO themeSO = new ThemeSO();
    }
}
