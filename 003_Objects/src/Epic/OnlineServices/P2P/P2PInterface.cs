/*
 * Declares each P2P operation's latest API version as a const int, all 1; being const, the values
 * are compiled into callers, so a change needs those callers rebuilt.
 */
namespace Epic.OnlineServices.P2P
{
	public sealed class P2PInterface : Handle
	{
		public const int AddnotifyincomingpacketqueuefullApiLatest = 1;
		public const int AddnotifypeerconnectionclosedApiLatest = 1;
		public const int AddnotifypeerconnectionestablishedApiLatest = 1;
		public const int AddnotifypeerconnectioninterruptedApiLatest = 1;
		public const int AddnotifypeerconnectionrequestApiLatest = 1;
		public const int ClearpacketqueueApiLatest = 1;
	}
}
