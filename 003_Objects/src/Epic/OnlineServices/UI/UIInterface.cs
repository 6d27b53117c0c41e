namespace Epic.OnlineServices.UI
{
	public sealed class UIInterface : Handle
	{
		public const int AddnotifydisplaysettingsupdatedApiLatest = 1;
		public const int AddnotifymemorymonitorApiLatest = 1;
		public const int GetfriendsexclusiveinputApiLatest = 1;
		public const int GetfriendsvisibleApiLatest = 1;
		public const int GettogglefriendsbuttonApiLatest = 1;
		public const int GettogglefriendskeyApiLatest = 1;
		public const int HidefriendsApiLatest = 1;
		public const int IssocialoverlaypausedApiLatest = 1;
	}
}
