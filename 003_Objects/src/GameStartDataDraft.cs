/*
 * Serializable draft data giving a player's order, the length of the order list and team names.
 */
using System;

[Serializable]
public class GameStartDataDraft
{
	/// <summary>
	/// Callers may leave out _playerTeamNames, which then defaults to null.
	/// </summary>
	public GameStartDataDraft(int _playerOrder, int _playerOrdersLength, string[] _playerTeamNames = null)
	{
	}

	public int playerOrder;

	public int playerOrdersLength;

	public string[] playerTeamNames;
}
