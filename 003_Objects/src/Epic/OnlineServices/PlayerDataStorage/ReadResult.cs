namespace Epic.OnlineServices.PlayerDataStorage
{
	/// <summary>
	/// What a read-data callback tells the transfer to do next.
	/// </summary>
	public enum ReadResult
	{
		ContinueReading,
		FailRequest,
		CancelRequest
	}

	/// <summary>
	/// What a write-data callback tells the transfer to do next.
	/// </summary>
	public enum WriteResult
	{
		ContinueWriting,
		CompleteRequest,
		FailRequest,
		CancelRequest
	}
}
