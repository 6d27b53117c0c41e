namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// One external account linked to a product user. Readers must cope with a null DisplayName and
	/// a null LastLoginTime, because neither is always set.
	/// </summary>
	public struct ExternalAccountInfo
	{
		/// <summary>
		/// <para>Product User ID</para>
		/// </summary>
		public ProductUserId ProductUserId { readonly get; set; }

		/// <summary>
		/// <para>Display name of this external account. This field may be null and is for display only.</para>
		/// </summary>
		public Utf8String DisplayName { readonly get; set; }

		/// <summary>
		/// <para>ID of this external account</para>
		/// </summary>
		public Utf8String AccountId { readonly get; set; }

		/// <summary>
		/// <para>Type of external account</para>
		/// </summary>
		public ExternalAccountType AccountIdType { readonly get; set; }

		/// <summary>
		/// <para>Last login time, only set if <see cref="Epic.OnlineServices.Connect.ConnectInterface.GetExternalAccountMapping" /> was called with a <see cref="Epic.OnlineServices.Connect.ProductUserId" /> and the call returned successfully.</para>
		/// </summary>
		public System.Nullable<System.DateTimeOffset> LastLoginTime { readonly get; set; }
	}
}
