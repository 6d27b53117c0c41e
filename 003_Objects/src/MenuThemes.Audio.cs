using System;
using UnityEngine;

public partial class MenuThemes
{
    /// <summary>The themes this set offers (the menu's music or backgrounds).</summary>
    public MenuTheme[] themes = new MenuTheme[0];

    public partial class MenuTheme
    {
        /// <summary>The music: its lead-in, played once first (none when null), and its loop.</summary>
        public string leadInName;
        public AudioClip leadIn;
        public string loopName;
        public AudioClip loop;

        /// <summary>The background picture of a background theme.</summary>
        public Texture2D texture;

        /// <summary>Run when the theme is put on.</summary>
        public Action consequence = delegate { };
    }
}
