/// <summary>
/// The local player's profile as this device keeps it: their progress (level).
/// </summary>
public partial class LocalPlayerData
{
	public class ProfileData
	{
		public int m_currentLevel;
	}

	public static LocalPlayerData Instance { get; } = new LocalPlayerData();

	public ProfileData m_fbData = new ProfileData();
}
