namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// <para>Structure containing information about the external account mapping to get.</para>
	/// </summary>
	public struct GetExternalAccountMappingsOptions
	{
		/// <summary>
		/// <para>The Product User ID of the Local User. Used to authenticate the request.</para>
		/// </summary>
		public ProductUserId LocalUserId { readonly get; set; }

		/// <summary>
		/// <para>The account type to get. Eg, <see cref="Epic.OnlineServices.Connect.ExternalAccountType" /> will return only the <see cref="Epic.OnlineServices.Connect.ExternalAccountType" /> mapping.</para>
		/// </summary>
		public ExternalAccountType AccountIdType { readonly get; set; }

		/// <summary>
		/// <para>The target external account ID being requested (if it exists).</para>
		/// </summary>
		public Utf8String TargetExternalUserId { readonly get; set; }
	}
}
