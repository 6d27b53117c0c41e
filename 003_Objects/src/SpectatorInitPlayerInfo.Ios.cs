public partial class SpectatorInitPlayerInfo
{
	/// <summary>The spectator's slot on iOS devices.</summary>
	public int iosSpectatorIndex;
}
