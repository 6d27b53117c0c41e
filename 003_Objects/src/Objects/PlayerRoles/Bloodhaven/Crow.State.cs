namespace Objects.PlayerRoles.Bloodhaven
{
	// The crow's states, kept apart from Crow.cs so that the player entity, which holds one, builds without the role.
	public partial class Crow
	{
		/// <summary>
		/// Order matters: Update treats any state above Normal as a transformed form via a
		/// greater-than comparison.
		/// </summary>
		public enum CrowState
		{
			Normal, Trance, Transformed, Nest = Normal
		}
	}
}
