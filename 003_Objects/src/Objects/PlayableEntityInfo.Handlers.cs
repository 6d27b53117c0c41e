using UnityEngine;

namespace Objects;

public partial class PlayableEntityInfo
{
	/// <summary>The player's scores of a match as the end screen shows them.</summary>
	[System.Serializable]
	public class ScoreStats
	{
		public int taskCompletedScore;
		/// <summary>Whether the tasks were done with the rabbit ticket (shown on the podium).</summary>
		public bool rabbitTicket;
	}

	/// <summary>The name shown for the player (the nickname, or a stand-in name while disguised).</summary>
	public string displayName;

	/// <summary>The id of the player's body cosmetic.</summary>
	public string cosmeticBody;

	public ScoreStats scoreStats;

	public string cosmeticHat => hatId;

	public string cosmeticClothes => clothesId;

	public string cosmeticEyes => eyesId;

	/// <summary>The player's colour as six hex digits (RRGGBB).</summary>
	public string cosmeticColor => ColorUtility.ToHtmlStringRGB(playerColor);
}
