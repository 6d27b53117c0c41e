namespace Epic.OnlineServices.Connect
{
	public sealed class ConnectInterface : Handle
	{
		public const int LogoutApiLatest = 1;
	}
}
