namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// <para>Structure containing information about the login user.</para>
	/// </summary>
	public struct Credentials
	{
		/// <summary>
		/// <para>The token used for login, can be null if type is <see cref="Epic.OnlineServices.Connect.ExternalCredentialType" /> to perform a login using platform provided credentials. On Nintendo Switch, the Nintendo ID is provided in this</para>
		/// <para>field. When the type is <see cref="Epic.OnlineServices.Connect.ExternalCredentialType" />, Apple accounts will automatically use the</para>
		/// <para>application ClientId defined in <see cref="Epic.OnlineServices.Platform.IntegratedPlatformOptionsContainerAddOptions" /> with a Product Id defined through <see cref="Epic.OnlineServices.Platform.IntegratedPlatformOptionsContainer" />.</para>
		/// </summary>
		public Utf8String Token { readonly get; set; }

		/// <summary>
		/// <para>The type of the token provided. If using a platform implementing external authentication through <see cref="Epic.OnlineServices.Connect.ExternalCredentialType.PlatformReservedStart" />, set this to the platform-provided credential type.</para>
		/// </summary>
		public ExternalCredentialType Type { get; set; }
	}
}
