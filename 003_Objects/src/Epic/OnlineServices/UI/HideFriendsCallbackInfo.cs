namespace Epic.OnlineServices.UI
{
	public struct HideFriendsCallbackInfo : ICallbackInfo
	{
		/// <summary>
		/// Contextual information carried through the operation
		/// </summary>
		public object ClientData { get; set; }

		/// <summary>
		/// Result code for the operation. <see cref="Result.Success" /> is returned when the friends UI is successfully hidden
		/// </summary>
		public Result ResultCode { get; set; }

		public EpicAccountId LocalUserId { get; set; }

		public object GetClientData()
		{
			return ClientData;
		}

		/// <summary>
		/// Non-null, unlike the notification infos in this namespace, which return null here.
		/// </summary>
		public Result? GetResultCode()
		{
			return ResultCode;
		}
	}
}
