namespace Objects
{
	/// <summary>The roles' settings by role, one field a role (the duo roles' carry their pair's setting).</summary>
	public partial class RoleDictionary
	{
		public RoleInfo clairvoyant;
		public RoleInfo impostor;
		public RoleInfo crewmate;
		public RoleInfo engineer;
		public RoleInfo guardian;
		public RoleInfo jester;
		public RoleInfo lookout;
		public RoleInfo lovers;
		public RoleInfo medic;
		public RoleInfo monarch;
		public RoleInfo morphling;
		public RoleInfo romantic;
		public RoleInfo scout;
		public RoleInfo serialKiller;
		public RoleInfo sheriff;
		public RoleInfo vulture;
		public RoleInfo warlock;
	}
}
