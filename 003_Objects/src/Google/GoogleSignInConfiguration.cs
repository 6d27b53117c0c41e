namespace Google
{
	/// <summary>
	/// Settings for the Google sign-in plugin, held by GoogleSignInHandler.
	/// </summary>
	public class GoogleSignInConfiguration
	{
	}
}
