namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// The platform an external account belongs to.
	/// </summary>
	public enum ExternalAccountType
	{
		Epic,
		Steam
	}

	/// <summary>
	/// The kind of token a Connect login presents; platforms that bring their own credential types
	/// number them from PlatformReservedStart.
	/// </summary>
	public enum ExternalCredentialType
	{
		DeviceidAccessToken,
		SteamSessionTicket,
		PlatformReservedStart = 1000
	}
}
