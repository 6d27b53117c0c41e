namespace Velnodex
{
	/// <summary>
	/// Names of the scenes a player passes through: the shuttle maps.
	/// </summary>
	public static class SceneProgression
	{
		public const string PRIDEVEL = "Pridevel";
		public const string ZALNEVIK = "Zalnevik";
		public const string GALRERIO = "Galrerio";
		public const string SYTELIX = "Sytelix";
		public const string IXREREN = "Ixreren";
	}
}
