using TMPro;
using UnityEngine;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The fowl play notes panel's title and objective.
	/// </summary>
	public partial class FowlPlayNotesHandler
	{
		[SerializeField] private TMP_Text title;
		[SerializeField] private TMP_Text objective;
	}

	/// <summary>The map's places by their short names.</summary>
	public static class LocationsHandler
	{
		/// <summary>The place's short name: the initials of its words (its name when it has one word).</summary>
		public static string GetShortName(string location)
		{
			if (string.IsNullOrEmpty(location)) return "";
			var words = location.Split(new[] { ' ', '_' }, System.StringSplitOptions.RemoveEmptyEntries);
			if (words.Length <= 1) return location;
			var initials = new System.Text.StringBuilder();
			foreach (var word in words)
				initials.Append(char.ToUpperInvariant(word[0]));
			return initials.ToString();
		}
	}

	/// <summary>Text helpers of the HUD.</summary>
	public static class Toolbox
	{
		/// <summary>The text in the colour (a rich-text colour tag).</summary>
		public static string ConvertStringToColor(string htmlColor, string text) => $"<color={htmlColor}>{text}</color>";
	}
}
