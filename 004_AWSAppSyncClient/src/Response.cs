namespace AWS.AppSync
{
	/// <summary>
	/// The types of the messages the server sends, as Request holds those the client sends.
	/// </summary>
	public static class Response
	{
		public const string GQL_CONNECTION_ACK = "connection_ack";
		public const string GQL_CONNECTION_KEEP_ALIVE = "ka";
		public const string GQL_DATA = "data";
		public const string GQL_ERROR = "error";
		public const string GQL_COMPLETE = "complete";
	}
}
