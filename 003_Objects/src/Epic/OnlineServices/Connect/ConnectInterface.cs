/*
 * Lists the latest API version of several Connect operations, 1 for each, as const ints that are
 * compiled into every caller.
 */
namespace Epic.OnlineServices.Connect
{
	public sealed class ConnectInterface : Handle
	{
		public const int CreatedeviceidApiLatest = 1;
		public const int CreateuserApiLatest = 1;
		public const int CredentialsApiLatest = 1;
		public const int DeletedeviceidApiLatest = 1;
		public const int GetproductuserexternalaccountcountApiLatest = 1;
		public const int LogoutApiLatest = 1;
	}
}
