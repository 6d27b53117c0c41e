namespace Epic.OnlineServices.UI
{
	/// <summary>
	/// Names whose friends panel is queried; copied into GetFriendsVisibleOptionsInternal through
	/// Set.
	/// </summary>
	public struct GetFriendsVisibleOptions
	{
		/// <summary>
		/// The Epic Online Services Account ID representing the user whose friends panel we are querying
		/// </summary>
		public EpicAccountId LocalUserId { get; set; }
	}
}
