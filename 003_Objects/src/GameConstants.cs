/// <summary>
/// The game's fixed tuning values, by feature.
/// </summary>
public static partial class GameConstants
{
	public static class Weapons
	{
		/// <summary>How far an AI entity's fart carries as a noise.</summary>
		public const float MAX_DISTANCE_SFX_ON_AI_FART = 10f;
	}
}
