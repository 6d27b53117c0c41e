using System;
using System.Collections.Generic;
using UnityEngine;

public partial class MenuThemes
{
	/// <summary>The theme in use when no theme is chosen.</summary>
	public Sprite none => defaultMenuTheme;

	/// <summary>The theme shown the first time the menu opens.</summary>
	public ThemeSprite firstTheme;

	/// <summary>
	/// A theme's picture.
	/// </summary>
	[Serializable]
	public class ThemeSprite
	{
		public Sprite sprite;
	}

	/// <summary>
	/// A theme unlocked through the kill feed, by its item id.
	/// </summary>
	[Serializable]
	public class KillFeedMenuTheme
	{
		public string ggdGetUuid;
	}

	public partial class MenuThemeData
	{
		/// <summary>Index of the theme in use, and of the first theme, among the possible themes.</summary>
		public int themeIndex;
		public int firstsThemeIndex;
		/// <summary>The kill feed themes, and the condition that unlocks each (by item id).</summary>
		public KillFeedMenuTheme[] killFeedMenuThemes;
		public Dictionary<string, string> killFeedKillConditions;
	}
}
