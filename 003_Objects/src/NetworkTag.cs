/// <summary>The tags the networked objects are marked with (a Unity tag, or a network tag of their NetworkTags).</summary>
public static class NetworkTag
{
	public const string Player = "Player";
	public const string NPC = "NPC";
	public const string Corrupted = "Corrupted";
	public const string ArtifactEffect = "ArtifactEffect";
}
