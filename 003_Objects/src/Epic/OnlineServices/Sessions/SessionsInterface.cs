/*
 * Exposes the Sessions handle type and the latest query-invites API version, 1.
 */
namespace Epic.OnlineServices.Sessions
{
	public sealed class SessionsInterface : Handle
	{
		public const int QueryinvitesApiLatest = 1;
	}
}
