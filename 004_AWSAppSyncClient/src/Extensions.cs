namespace AWS.AppSync.Client
{
	/// <summary>
	/// The extensions of a payload: the authorization that AppSync reads beside the data.
	/// </summary>
	public class Extensions
	{
		public BetterAuthorization authorization { get; set; }
	}
}
