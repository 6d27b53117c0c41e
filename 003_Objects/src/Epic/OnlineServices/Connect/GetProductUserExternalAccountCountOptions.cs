namespace Epic.OnlineServices.Connect
{
	/// <summary>
	/// Input for counting the external accounts linked to TargetUserId.
	/// </summary>
	public struct GetProductUserExternalAccountCountOptions
	{
		/// <summary>
		/// <para>The Product User ID whose external accounts are counted.</para>
		/// </summary>
		public ProductUserId TargetUserId { readonly get; set; }
	}
}
