namespace Epic.OnlineServices.UI
{
	/// <summary>
	/// Names whose friends overlay to hide; copied into HideFriendsOptionsInternal through Set.
	/// </summary>
	public struct HideFriendsOptions
	{
		/// <summary>
		/// The Epic Online Services Account ID representing the user whose friends overlay we are modifying
		/// </summary>
		public EpicAccountId LocalUserId { get; set; }
	}
}
