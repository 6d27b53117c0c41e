/// <summary>
/// The player signed in to the game's backend. Uid stays "-1" (no valid profile) until a sign-in sets it.
/// </summary>
public static class UserManager
{
	public class User
	{
		public string Uid = "-1";

		/// <summary>The name of the character the player chose to play.</summary>
		public string MyPimp;
	}

	public static User CurrentUser { get; set; } = new User();
}
