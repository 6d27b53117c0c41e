public partial class TeleportLocationInfo
{
	/// <summary>Whether the local player may use the teleporter.</summary>
	public bool HasAccess;

	/// <summary>The teleporter's distance from the local player, when measured.</summary>
	public float Distance;
}
