namespace Epic.OnlineServices.Friends
{
	/// <summary>
	/// Where two users stand: an invite sent or received turns into friends when accepted.
	/// </summary>
	public enum FriendsStatus
	{
		NotFriends,
		InviteSent,
		InviteReceived,
		Friends
	}

	public struct GetFriendAtIndexOptions
	{
		public EpicAccountId LocalUserId { get; set; }

		public int Index { get; set; }
	}
}
