/// <summary>
/// A player as the account backend generated it: its id and nickname.
/// </summary>
public partial class PlayerData
{
	public class PlayerInfo
	{
		public string userId;

		public string nickname;
	}
}
