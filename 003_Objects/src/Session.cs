using System;

/// <summary>
/// The player's session on the game's cloud: its id.
/// </summary>
[Serializable]
public partial class Session
{
	public string _id;
}
