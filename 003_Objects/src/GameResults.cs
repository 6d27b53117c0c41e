using System;

/// <summary>
/// How a card game ended: the team that won.
/// </summary>
[Serializable]
public class GameResults
{
	public string victoryTeam;
}
