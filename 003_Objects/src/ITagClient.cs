using System.Collections.Generic;

/// <summary>The tags a client's players carry: a player, or a demon player.</summary>
public interface ITagClient
{
	const string Player = "Player";

	const string DemonPlayer = "DemonPlayer";

	/// <summary>Every player tag.</summary>
	static readonly List<string> playerTags = new List<string> { Player, DemonPlayer };
}
