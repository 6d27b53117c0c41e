using UnityEngine;

namespace Velnodex
{
	/// <summary>
	/// The glow shown around what the player can use.
	/// </summary>
	public static class GlowMouse
	{
		/// <summary>
		/// The glow's resting colour, when nothing is in reach: no glow.
		/// </summary>
		public static readonly Color DEFAULT_COLOR = new Color(1f, 1f, 1f, 0f);
	}
}
