/// <summary>
/// The game's own Photon event codes.
/// </summary>
public static class CustomCommands
{
	public enum CardCommands : byte
	{
		CardGameMessagePlugin = 110
	}
}
