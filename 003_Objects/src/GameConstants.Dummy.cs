using UnityEngine;

/// <summary>
/// The decoys' constants, the session's flags the AI entities read, and the error log they write to.
/// </summary>
public static partial class GameConstants
{
	public static class Dummy
	{
		/// <summary>The name shown over a decoy.</summary>
		public const string DUMMY_NAME = "Dummy";
	}

	/// <summary>Whether the match only simulates its entities (no player is looked up for them).</summary>
	public static bool IsOnlySimulated;

	/// <summary>Whether the match is an official one (its rules apply in full).</summary>
	public static bool IsOfficial;

	public static void Error(string message)
	{
		Debug.LogError(message);
	}
}
