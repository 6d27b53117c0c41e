namespace Epic.OnlineServices
{
	/// <summary>
	/// A local user's login state, as reported before and after a change.
	/// </summary>
	public enum LoginStatus
	{
		NotLoggedIn,
		UsingLocalProfile,
		LoggedIn
	}
}
