namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// <para>Structure containing information about the login user.</para>
	/// </summary>
	public struct CreateUserOptions
	{
		/// <summary>
		/// <para>The continuance token to create the user with. This should not be null.</para>
		/// </summary>
		public ContinuanceToken ContinuanceToken { readonly get; set; }
	}
}
