/// <summary>
/// The player's identity on the platform the game runs on.
/// </summary>
public static class PlatformSettings
{
	/// <summary>The signed-in player's id ("-1" while nobody is signed in).</summary>
	public static string GetUID() => UserManager.CurrentUser.Uid;
}
