/// <summary>
/// The backend's endpoints, relative to its address.
/// </summary>
public static class EndpointsPath
{
	public const string ALL_ACHIEVEMENTS = "achievements";

	public const string USER_ACHIEVEMENTS = "achievements/user";
}
