namespace Epic.OnlineServices.UI
{
	/// <summary>
	/// Copied into GetFriendsExclusiveInputOptionsInternal through Set before reaching native code.
	/// </summary>
	public struct GetFriendsExclusiveInputOptions
	{
		/// <summary>
		/// The Epic Online Services Account ID representing the user whose friends panel we are querying
		/// </summary>
		public EpicAccountId LocalUserId { get; set; }
	}
}
